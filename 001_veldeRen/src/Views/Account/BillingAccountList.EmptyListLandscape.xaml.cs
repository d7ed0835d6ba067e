/*
 * Builds in code the landscape template that the billing account list shows when it has no
 * accounts: a theme-aware image column beside a stack holding a title label and a subtext label.
 * The label text comes from translation bindings. Styles and the margin are looked up by key,
 * first in the page's resources and then in the application's.
 */
using CommunityToolkit.Maui.Behaviors;
using Components.MAUI.Extensions;
using veldeRen.Classes.Base;
using veldeRen.ViewModels.Account;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Views.Account;

public partial class BillingAccountList : VeldeRenPage
{
    /// <summary>
    /// Each time the template is inflated, the factory builds a new grid. Column 0 sizes to the
    /// image, and column 1 takes the remaining width for the text.
    /// </summary>
    private DataTemplate CreateNoBillingAccountsTemplate()
    {
        return new DataTemplate(() =>
        {
            var grid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition(GridLength.Auto),
                    new ColumnDefinition(GridLength.Star)
                }
            };

            var image = new Image();
            image.SetAppTheme<ImageSource>(Image.SourceProperty, "no_notifications_light", "no_notifications_dark");
            // The `as` cast gives null when the key is missing or is not a Style, which leaves the
            // default styling.
            image.Style = FindResource("LandscapePopupImageStyle") as Style;
            grid.Children.Add(image);

            var textStack = new VerticalStackLayout();
            Grid.SetColumn(textStack, 1);

            var titleLabel = new Label();
            titleLabel.SetBinding(Label.TextProperty, Translate("NoBillingAccountsAvailable"));
            titleLabel.HorizontalTextAlignment = TextAlignment.Start;
            titleLabel.HorizontalOptions = LayoutOptions.Start;
            titleLabel.Style = FindResource("LargeBoldText") as Style;
            AutomationProperties.SetIsInAccessibleTree(titleLabel, true);
            textStack.Children.Add(titleLabel);

            var subtextLabel = new Label();
            subtextLabel.SetBinding(Label.TextProperty, Translate("NoBillingAccountsAvailableSubtext"));
            subtextLabel.HorizontalTextAlignment = TextAlignment.Start;
            subtextLabel.HorizontalOptions = LayoutOptions.Start;
            subtextLabel.Style = FindResource("DefaultAppText") as Style;
            // Unlike the style lookups, this unboxing cast throws when the resource is missing or
            // is not a Thickness.
            subtextLabel.Margin = (Thickness)FindResource("StandardTopMargin");
            AutomationProperties.SetIsInAccessibleTree(subtextLabel, true);
            textStack.Children.Add(subtextLabel);

            grid.Children.Add(textStack);
            return grid;
        });
    }

    /// <summary>
    /// Uses the translate markup extension from code, asking it through its
    /// IMarkupExtension&lt;BindingBase&gt; interface for a binding on the key.
    /// </summary>
    private static BindingBase Translate(string key)
    {
        var extension = new TranslateExtension { Key = key };
        return ((IMarkupExtension<BindingBase>)extension).ProvideValue(null);
    }

    /// <summary>
    /// The page's own resources win over application resources. It returns null when neither has
    /// the key or no application exists.
    /// </summary>
    private object FindResource(string key)
    {
        if (Resources.TryGetValue(key, out var value))
        {
            return value;
        }

        var application = Microsoft.Maui.Controls.Application.Current;
        if (application != null && application.Resources.TryGetValue(key, out value))
        {
            return value;
        }

        return null;
    }
}
