/*
 * Builds the account list's group header as a bold label bound to each group's Name, spaced and
 * marked as a level-2 heading, with its style looked up first in page resources, then application
 * resources.
 */
using veldeRen.Classes.Base;
using veldeRen.Model.Accounts;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace veldeRen.Views.Account;

public partial class BillingAccountList : VeldeRenPage
{
    private DataTemplate CreateAccountGroupHeaderTemplate()
    {
        return new DataTemplate(() =>
        {
            var label = new Label();
            label.SetBinding(Label.TextProperty, nameof(AccountGroup.Name));
            label.Style = LookupStyle("DefaultBoldText");
            label.Margin = new Thickness(0, 12, 0, 4);
            SemanticProperties.SetHeadingLevel(label, SemanticHeadingLevel.Level2);
            return label;
        });
    }

    private Style LookupStyle(string key)
    {
        // A page key shadows the application one; a missing key or a non-Style value yields null.
        if (Resources.TryGetValue(key, out var value)
            || Microsoft.Maui.Controls.Application.Current?.Resources.TryGetValue(key, out value) == true)
        {
            return value as Style;
        }

        return null;
    }
}
