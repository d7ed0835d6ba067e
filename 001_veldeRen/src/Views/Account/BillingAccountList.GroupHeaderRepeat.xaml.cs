/*
 * Builds the header template for the billing account groups: each header is a bold label bound to
 * the group's Name and marked as a level-two heading for screen readers. Its style is looked up in
 * the page's resources first, then in the application's.
 */
using veldeRen.Model.Accounts;
using System.Diagnostics.CodeAnalysis;
using veldeRen.Classes.Base;
using veldeRen.ViewModels.Account;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace veldeRen.Views.Account;

[ExcludeFromCodeCoverage]
public partial class BillingAccountList : VeldeRenPage
{
    private DataTemplate CreateGroupHeaderTemplate()
    {
        return new DataTemplate(() =>
        {
            var header = new Label
            {
                Style = FindResource("DefaultBoldText") as Style,
                Margin = new Thickness(0, 12, 0, 4)
            };
            header.SetBinding(Label.TextProperty, nameof(AccountGroup.Name));
            SemanticProperties.SetHeadingLevel(header, SemanticHeadingLevel.Level2);
            return header;
        });
    }

    /// <summary>
    /// Returns null when neither dictionary has the key, so the style cast above gives null and the
    /// header keeps the default label style.
    /// </summary>
    private object FindResource(string key)
    {
        if (Resources != null && Resources.TryGetValue(key, out var value))
        {
            return value;
        }

        if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
        {
            return value;
        }

        return null;
    }
}
