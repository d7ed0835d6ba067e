/*
 * Builds the billing account page in code: page resources with two converters and a label style,
 * then a DefaultLayout grid holding a header and two orientation switchers in row 1. Bindings to
 * IsAccountListEmpty and IsAnyAccountAvailable decide which switcher shows, and each one picks a
 * portrait or landscape template.
 */
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Converters;
using Components.MAUI;
using Components.MAUI.Extensions;
using veldeRen.Classes.Base;
using veldeRen.Converters;
using veldeRen.Extensions.Orientation;
using veldeRen.Layouts;
using veldeRen.ViewModels.Account;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Controls.Xaml.Internals;
using System;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Views.Account;

[ExcludeFromCodeCoverage]
public partial class BillingAccountList : VeldeRenPage
{
    private BillingAccountList AccountList;

    private void InitializeComponent()
    {
        var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
        NameScope.SetNameScope(this, nameScope);
        nameScope.RegisterName("AccountList", this);
        if (StyleId == null)
        {
            StyleId = "AccountList";
        }
        AccountList = this;

        var resources = new ResourceDictionary();
        Resources = resources;
        resources.Add("InvertedBoolConverter", new InvertedBoolConverter());
        resources.Add("BillingAccountDescriptionConverter", new BillingAccountDescriptionConverter());

        var accountIdTextStyle = new Style(typeof(Label));
        accountIdTextStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = StaticResource("TinyFontSize") });
        accountIdTextStyle.Setters.Add(new Setter { Property = Label.LineBreakModeProperty, Value = LineBreakMode.WordWrap });
        accountIdTextStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = StaticResource("DefaultRegularFont") });
        var textColorSetter = new Setter { Property = Label.TextColorProperty };
        var textColor = new AppThemeBindingExtension
        {
            Light = StaticResource("LightThemeTextGray"),
            Dark = StaticResource("DarkThemeTextGray"),
            Default = StaticResource("LightThemeTextGray")
        };
        textColorSetter.Value = ((IMarkupExtension<BindingBase>)textColor).ProvideValue(
            TargetServices(textColorSetter, typeof(Setter).GetProperty(nameof(Setter.Value))));
        accountIdTextStyle.Setters.Add(textColorSetter);
        resources.Add("AccountIdTextStyle", accountIdTextStyle);

        var layout = new DefaultLayout();
        layout.SetValue(DefaultLayout.BodyScrollEnabledProperty, false);

        var body = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Star)
            }
        };

        var header = new Header();
        var headerText = new TranslateExtension { Key = "BillingAccounts" };
        header.SetBinding(Label.TextProperty,
            ((IMarkupExtension<BindingBase>)headerText).ProvideValue(TargetServices(header, Label.TextProperty)));
        header.SetValue(VisualElement.StyleProperty, StaticResource("DefaultHeaderWithSmallTopMargin"));
        AutomationProperties.SetIsInAccessibleTree(header, true);
        body.Children.Add(header);

        var emptyListSwitcher = new OrientationDataTemplatesSwitcher();
        Grid.SetRow(emptyListSwitcher, 1);
        emptyListSwitcher.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(BillingAccountListVM.IsAccountListEmpty)));
        emptyListSwitcher.SetValue(OrientationDataTemplatesSwitcher.PortraitTemplateProperty, new DataTemplate(LoadEmptyListPortraitTemplate));
        emptyListSwitcher.SetValue(OrientationDataTemplatesSwitcher.LandscapeTemplateProperty, new DataTemplate(LoadEmptyListLandscapeTemplate));
        body.Children.Add(emptyListSwitcher);

        var accountListSwitcher = new OrientationDataTemplatesSwitcher();
        Grid.SetRow(accountListSwitcher, 1);
        accountListSwitcher.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(BillingAccountListVM.IsAnyAccountAvailable)));
        accountListSwitcher.SetValue(OrientationDataTemplatesSwitcher.PortraitTemplateProperty, new DataTemplate(LoadAccountListPortraitTemplate));
        accountListSwitcher.SetValue(OrientationDataTemplatesSwitcher.LandscapeTemplateProperty, new DataTemplate(LoadAccountListLandscapeTemplate));
        body.Children.Add(accountListSwitcher);

        layout.SetValue(DefaultLayout.BodyProperty, body);
        SetValue(VeldeRenPage.PageContentProperty, layout);
    }

    private object StaticResource(string key)
    {
        if (Resources.TryGetValue(key, out var value))
        {
            return value;
        }
        // Page resources hold only the entries added above, so keys like TinyFontSize resolve here
        // from the application; a missing key yields null.
        return Microsoft.Maui.Controls.Application.Current?.Resources.TryGetValue(key, out value) == true ? value : null;
    }

    private object LoadEmptyListPortraitTemplate() => CreateEmptyListPortraitView();

    private object LoadEmptyListLandscapeTemplate() => CreateNoBillingAccountsTemplate().CreateContent();

    private object LoadAccountListPortraitTemplate() => CreateAccountGroupList(CreateBillingAccountItem);

    private object LoadAccountListLandscapeTemplate() => CreateAccountGroupList(CreateBillingAccountLandscapeItem);

    /// <summary>
    /// Gives ProvideValue the target object and property that the markup extensions expect.
    /// </summary>
    private static IServiceProvider TargetServices(object target, object property)
    {
        var services = new XamlServiceProvider();
        services.Add(typeof(IProvideValueTarget), new ValueTargetProvider(target, property));
        return services;
    }
}
