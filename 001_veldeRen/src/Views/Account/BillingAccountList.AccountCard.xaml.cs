/*
 * Builds, in code, a card view for one billing account in a list: a tappable frame around a grid
 * that shows the account name, the account id and a bottom row. The bottom row shows either the
 * balance with a charge button or an empty placeholder of fixed height. Data bindings read from
 * the item's binding context, which has BillingAccount and IsPriceVisible. Both commands are read
 * from the BindingContext of AccountList instead, so one page-level handler receives the tapped
 * account as its parameter.
 */
using Components.MAUI;
using Components.MAUI.Extensions;
using veldeRen.Classes.Base;
using veldeRen.Components;
using veldeRen.Components.Base;
using Microsoft.Maui.Controls;

namespace veldeRen.Views.Account;

public partial class BillingAccountList : VeldeRenPage
{
    /// <summary>
    /// Each call builds a new, unshared view tree, so every list item gets its own card and its own
    /// bindings.
    /// </summary>
    private View CreateBillingAccountItem()
    {
        var frame = new AccessibleShadowFrameComponent();
        // The source is AccountList, so the command comes from the page-level context rather than
        // from the item, whose BillingAccount is passed as the parameter on the next binding.
        frame.SetBinding(AccessibleShadowFrameComponent.CommandProperty,
            new Binding("BindingContext.ShowBillingAccountDetailsCommand", source: AccountList));
        frame.SetBinding(AccessibleShadowFrameComponent.CommandParameterProperty, new Binding("BillingAccount"));
        frame.SetValue(AutomationProperties.IsInAccessibleTreeProperty, true);
        // A screen reader reads this converted description for the whole card; the empty fallback
        // applies when BillingAccount cannot be resolved.
        frame.SetBinding(SemanticProperties.DescriptionProperty, new Binding("BillingAccount")
        {
            Converter = (IValueConverter)FindResource("BillingAccountDescriptionConverter"),
            FallbackValue = ""
        });
        frame.Margin = new Thickness(0, 12, 0, 0);

        var content = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto)
            },
            Padding = new Thickness(16, 12)
        };

        var nameLabel = new Label
        {
            Style = (Style)FindResource("DefaultBoldText"),
            FontSize = (double)FindResource("SmallFontSize"),
            LineBreakMode = LineBreakMode.TailTruncation,
            MaxLines = 1,
            Margin = (Thickness)FindResource("TinyBottomMargin")
        };
        nameLabel.SetBinding(Label.TextProperty, new Binding("BillingAccount.AccountName") { FallbackValue = "" });
        nameLabel.SetValue(AutomationProperties.IsInAccessibleTreeProperty, true);
        content.Children.Add(nameLabel);

        var idLabel = new Label
        {
            Style = (Style)FindResource("AccountIdTextStyle"),
            Margin = (Thickness)FindResource("TinyBottomMargin")
        };
        idLabel.SetBinding(Label.TextProperty, new Binding("BillingAccount.AccountId") { FallbackValue = "" });
        idLabel.SetValue(AutomationProperties.IsInAccessibleTreeProperty, true);
        Grid.SetRow(idLabel, 1);
        content.Children.Add(idLabel);

        // The placeholder and priceRow share row 2 with opposite visibility bound to
        // IsPriceVisible, and its fixed 52 height keeps the card's height in place while the price
        // is hidden.
        var pricePlaceholder = new Grid();
        Grid.SetRow(pricePlaceholder, 2);
        pricePlaceholder.SetValue(VisualElement.HeightProperty, 52d);
        pricePlaceholder.HeightRequest = 52d;
        pricePlaceholder.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsPriceVisible")
        {
            Converter = (IValueConverter)FindResource("InvertedBoolConverter")
        });
        content.Children.Add(pricePlaceholder);

        var priceRow = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Auto)
            },
            Margin = (Thickness)FindResource("TinyTopMargin")
        };
        Grid.SetRow(priceRow, 2);
        // The price row and its price are left out of the accessibility tree, while the charge
        // button is put back in so it stays reachable.
        priceRow.SetValue(AutomationProperties.IsInAccessibleTreeProperty, false);
        priceRow.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsPriceVisible"));

        var price = new PriceComponent();
        price.SetBinding(PriceComponent.BalanceProperty, new Binding("BillingAccount.Balance") { FallbackValue = "" });
        price.SetValue(AutomationProperties.IsInAccessibleTreeProperty, false);
        priceRow.Children.Add(price);

        var rechargeButton = new TransparentButton();
        // ProvideValue with no service provider returns a binding for the "Charge" key, which is
        // applied here as the button text.
        rechargeButton.SetBinding(Button.TextProperty,
            ((IMarkupExtension<BindingBase>)new TranslateExtension { Key = "Charge" }).ProvideValue(null));
        rechargeButton.SetBinding(Button.CommandProperty,
            new Binding("BindingContext.RechargeCommand", source: AccountList));
        rechargeButton.SetBinding(Button.CommandParameterProperty, new Binding("BillingAccount"));
        Grid.SetColumn(rechargeButton, 1);
        rechargeButton.SetValue(AutomationProperties.IsInAccessibleTreeProperty, true);
        priceRow.Children.Add(rechargeButton);

        content.Children.Add(priceRow);

        // The grid is given to the frame through ComponentContentProperty instead of being set as
        // Content directly.
        frame.SetValue(ComponentBase.ComponentContentProperty, content);
        return frame;
    }
}
