/*
 * Builds the billing account details page in code: it registers the page in its name scope, adds a
 * local date converter resource and binds the page loader to the view model's IsLoading. The top
 * panel switches between portrait and landscape content by orientation. The bottom panel stacks a
 * translated title and three header/value rows bound to view-model paths. Style and margin lookups
 * check the page's own resources before the application's.
 */
using System.Diagnostics.CodeAnalysis;
using Components.MAUI.Extensions;
using veldeRen.Classes.Base;
using veldeRen.Converters;
using veldeRen.Extensions.Orientation;
using veldeRen.ViewModels.Account;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Xaml;

namespace veldeRen.Views.Account;
/// <summary>
/// Billing Account Details Page
/// </summary>

public partial class BillingAccountDetails : VeldeRenPanelPage
{
    private BillingAccountDetails Account;

    /// <summary>
    /// The attribute tells nullable analysis that Account is set once this returns; it holds the
    /// page itself.
    /// </summary>
    [MemberNotNull(nameof(Account))]
    private void InitializeComponent()
    {
        INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
        NameScope.SetNameScope(this, nameScope);
        nameScope.RegisterName("Account", this);
        StyleId ??= "Account";
        Account = this;

        Resources = new ResourceDictionary
        {
            { "ReadableDateTimeOffsetFormatConverter", new UtcDateTimeOffsetToLocalGeneralShortTimeFormatConverter() }
        };
        SetBinding(VeldeRenPageBase.LoaderVisibleProperty, new Binding(nameof(BillingAccountDetailsVM.IsLoading)));

        var topContent = new OrientationDataTemplatesSwitcher();
        topContent.SetValue(OrientationDataTemplatesSwitcher.PortraitTemplateProperty, new DataTemplate(LoadPortraitTemplate));
        topContent.SetValue(OrientationDataTemplatesSwitcher.LandscapeTemplateProperty, new DataTemplate(LoadLandscapeTemplate));
        SetValue(VeldeRenPanelPage.TopContentProperty, topContent);

        var details = new VerticalStackLayout
        {
            Margin = (Thickness)GetStaticResource("LargerTopBottomMargin")
        };

        var title = new Label
        {
            Style = (Style)GetStaticResource("DefaultBoldText")
        };
        title.SetBinding(Label.TextProperty, Translate("BillingAccountDetails"));
        details.Children.Add(title);

        details.Children.Add(CreateDetailRow("IndividualName", "BillingAccount.AccountName"));
        details.Children.Add(CreateDetailRow("BillingAccountNumber", "BillingAccount.AccountId"));
        details.Children.Add(CreateDetailRow("BillingAccountType", "AccountType"));

        SetValue(VeldeRenPanelPage.BottomContentProperty, details);
    }

    private object LoadPortraitTemplate() => CreateBillingAccountTemplate().CreateContent();

    private object LoadLandscapeTemplate() => CreateBillingAccountLandscapeView();

    /// <summary>
    /// Each row is a two-row grid, with the translated header in row 0 and the value bound to
    /// valuePath in row 1.
    /// </summary>
    private Grid CreateDetailRow(string headerKey, string valuePath)
    {
        var row = new Grid
        {
            RowDefinitions = new RowDefinitionCollection(
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto))
        };
        AutomationProperties.SetIsInAccessibleTree(row, true);

        var header = new Label
        {
            Margin = (Thickness)GetStaticResource("StandardTopMargin"),
            Style = (Style)GetStaticResource("SmallHeaderLabel")
        };
        header.SetBinding(Label.TextProperty, Translate(headerKey));
        row.Children.Add(header);

        var value = new Label
        {
            Margin = (Thickness)GetStaticResource("TinyTopMargin"),
            Style = (Style)GetStaticResource("DefaultAppSmallText")
        };
        Grid.SetRow(value, 1);
        value.SetBinding(Label.TextProperty, new Binding(valuePath));
        row.Children.Add(value);

        return row;
    }

    /// <summary>
    /// Page resources win; otherwise the application's dictionary must hold the key.
    /// </summary>
    private object GetStaticResource(string key) =>
        Resources.TryGetValue(key, out var value)
            ? value
            : Microsoft.Maui.Controls.Application.Current!.Resources[key];

    /// <summary>
    /// Runs the translation markup extension directly, with no service provider, to get a binding
    /// for the key.
    /// </summary>
    private static BindingBase Translate(string key) =>
        ((IMarkupExtension<BindingBase>)new TranslateExtension { Key = key }).ProvideValue(null!);
}
