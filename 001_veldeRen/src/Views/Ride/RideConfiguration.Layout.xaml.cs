/*
 * Builds the ride configuration page in code. It has a nav bar, tolled and sent switches, a tolled
 * section with vehicle, orientation-dependent and weight parts, a sent section with a grouped
 * list, and a start-ride footer, all bound by property name to the view model. Resources resolve
 * from the page first, then the application.
 */
using veldeRen.Classes.Base;
using veldeRen.Customs;
using veldeRen.ViewModels.Ride;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Accessibility;
using Microsoft.Maui.Controls;
using Newtonsoft.Json;
using System.Diagnostics.CodeAnalysis;
using veldeRen.Helpers;
using veldeRen.Classes;
using CommunityToolkit.Maui.Behaviors;
using Microsoft.Maui.Controls.Shapes;
using Font = Microsoft.Maui.Font;
using Style = Microsoft.Maui.Controls.Style;
using CommunityToolkit.Maui.Extensions;
using Components.MAUI;
using Components.MAUI.Extensions;
using Components.MAUI.Accessibility.Base;
using veldeRen.Components;
using veldeRen.Converters;
using veldeRen.Layouts;
using veldeRen.Extensions.Orientation;
using Microsoft.Maui;
using Microsoft.Maui.Controls.Xaml;
using Role = Components.MAUI.Accessibility.Role;

namespace veldeRen.Views.Ride;

[SuppressMessage("Maintainability", "CA1506:Avoid excessive class coupling", Justification = "Coupling limit increased somewhat regrettably.")]
[ExcludeFromCodeCoverage]
public partial class RideConfiguration : VeldeRenPage
{
    public RideConfiguration()
    {
        InitializeComponent();
    }

    private void InitializeComponent()
    {
        Resources.Add("VehiclePlateNumberConverter", new VehiclePlateNumberConverter());

        var layout = new DefaultLayout();
        layout.SetValue(DefaultLayout.NoNetworkInfoVisibleProperty, true);

        var navBar = new NavBar();
        navBar.SetValue(VisualElement.StyleProperty, FindResource("VeldeRenNavbar"));
        navBar.SetBinding(NavBar.GoBackCommandProperty, nameof(RideConfigurationVM.GoBackCommand));
        layout.SetValue(DefaultLayout.HeaderProperty, navBar);

        var body = new VerticalStackLayout();

        var header = new Header();
        header.SetBinding(Label.TextProperty, Translate("ConfigureRide"));
        header.SetValue(View.MarginProperty, (Thickness)FindResource("StandardTopMargin"));
        header.SetValue(Label.FontSizeProperty, (double)FindResource("LargeFontSize"));
        body.Children.Add(header);

        var rideTypeGrid = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Auto)
            }
        };
        rideTypeGrid.Margin = (Thickness)FindResource("LargerTopMargin");

        var rideTypeLabel = new Label();
        rideTypeLabel.SetBinding(Label.TextProperty, Translate("RideType"));
        rideTypeLabel.SetValue(VisualElement.StyleProperty, FindResource("DescriptionMediumLabelGray"));
        rideTypeLabel.Margin = (Thickness)FindResource("TinyRightMargin");
        rideTypeLabel.VerticalOptions = LayoutOptions.Center;
        rideTypeLabel.TextTransform = TextTransform.Uppercase;
        rideTypeGrid.Children.Add(rideTypeLabel);

        var rideTypesInfoButton = new IconButton();
        Grid.SetColumn(rideTypesInfoButton, 1);
        rideTypesInfoButton.SetAppTheme<object>(IconButton.IconSourceProperty, "configuration_info_icon", "configuration_info_icon_dark");
        rideTypesInfoButton.SetValue(IconButton.ImageHeightRequestProperty, 20d);
        rideTypesInfoButton.SetValue(IconButton.ImageWidthRequestProperty, 20d);
        rideTypesInfoButton.SetBinding(AccessibleElement.CommandProperty, nameof(RideConfigurationVM.ShowAvailableRideTypesInformationCommand));
        rideTypesInfoButton.Margin = new Thickness(-14d);
        rideTypeGrid.Children.Add(rideTypesInfoButton);
        body.Children.Add(rideTypeGrid);

        var tolledSwitch = new SwitchComponent();
        tolledSwitch.Margin = new Thickness(0d, 11d, 0d, 0d);
        tolledSwitch.SetBinding(VisualElement.IsEnabledProperty, nameof(RideConfigurationVM.IsTolledOptionEnabled));
        tolledSwitch.SetBinding(VisualElement.IsVisibleProperty, nameof(RideConfigurationVM.IsTolledRideOptionVisible));
        tolledSwitch.SetBinding(SwitchComponent.TitleProperty, Translate("TolledRide"));
        tolledSwitch.SetBinding(SwitchComponent.ToggledProperty, new Binding(nameof(RideConfigurationVM.IsTolled), BindingMode.TwoWay));
        tolledSwitch.SetValue(VisualElement.StyleProperty, FindResource("VeldeRenSwitch"));
        body.Children.Add(tolledSwitch);

        var sentSwitch = new SwitchComponent();
        sentSwitch.SetBinding(VisualElement.IsEnabledProperty, nameof(RideConfigurationVM.IsSentOptionEnabled));
        sentSwitch.SetBinding(VisualElement.IsVisibleProperty, nameof(RideConfigurationVM.IsSentRideOptionVisible));
        sentSwitch.SetBinding(SwitchComponent.TitleProperty, Translate("SentRide"));
        sentSwitch.SetBinding(SwitchComponent.ToggledProperty, new Binding(nameof(RideConfigurationVM.IsSent), BindingMode.TwoWay));
        sentSwitch.SetValue(VisualElement.StyleProperty, FindResource("VeldeRenSwitch"));
        body.Children.Add(sentSwitch);

        var tolledSection = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto)
            }
        };
        tolledSection.SetBinding(VisualElement.IsVisibleProperty, nameof(RideConfigurationVM.TolledSectionVisible));
        tolledSection.Margin = (Thickness)FindResource("StandardTopMargin");

        var tolledDivider = new DividerComponent();
        tolledDivider.Margin = (Thickness)FindResource("LargerBottomMargin");
        tolledSection.Children.Add(tolledDivider);

        var vehicleAndBillingInformation = new VehicleAndBillingInformationComponent();
        Grid.SetRow(vehicleAndBillingInformation, 1);
        vehicleAndBillingInformation.SetBinding(VehicleAndBillingInformationComponent.ShowInfoCommandProperty, nameof(RideConfigurationVM.ShowVehicleAndBillingAccountInformationCommand));
        tolledSection.Children.Add(vehicleAndBillingInformation);

        var orientationSwitcher = new OrientationDataTemplatesSwitcher();
        orientationSwitcher.Margin = (Thickness)FindResource("StandardTopMargin");
        Grid.SetRow(orientationSwitcher, 2);
        orientationSwitcher.SetValue(OrientationDataTemplatesSwitcher.PortraitTemplateProperty, new DataTemplate(LoadPortraitTemplate));
        orientationSwitcher.SetValue(OrientationDataTemplatesSwitcher.LandscapeTemplateProperty, new DataTemplate(LoadLandscapeTemplate));
        tolledSection.Children.Add(orientationSwitcher);

        var weightDivider = new DividerComponent();
        Grid.SetRow(weightDivider, 3);
        weightDivider.SetBinding(VisualElement.IsVisibleProperty, nameof(RideConfigurationVM.IsWeightSectionVisible));
        weightDivider.Margin = (Thickness)FindResource("SmallerTopMargin");
        tolledSection.Children.Add(weightDivider);

        var weightDeclaration = new WeightDeclarationComponent();
        Grid.SetRow(weightDeclaration, 4);
        weightDeclaration.SetBinding(VisualElement.IsVisibleProperty, nameof(RideConfigurationVM.IsWeightSectionVisible));
        weightDeclaration.SetBinding(WeightDeclarationComponent.ShowWeightInformationCommandProperty, nameof(RideConfigurationVM.ShowWeightExceededInformationCommand));
        weightDeclaration.SetBinding(WeightDeclarationComponent.TravelingWithTrailerProperty, new Binding(nameof(RideConfigurationVM.TravelingWithTrailer), BindingMode.TwoWay));
        weightDeclaration.Margin = (Thickness)FindResource("LargerTopMargin");
        tolledSection.Children.Add(weightDeclaration);

        var weightDeclarationInformation = new WeightDeclarationInformationComponent();
        Grid.SetRow(weightDeclarationInformation, 5);
        weightDeclarationInformation.SetBinding(VisualElement.IsVisibleProperty, nameof(RideConfigurationVM.TravelingWithTrailer));
        weightDeclarationInformation.Margin = (Thickness)FindResource("SmallerBottomMargin");
        tolledSection.Children.Add(weightDeclarationInformation);
        body.Children.Add(tolledSection);

        var sentSection = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto)
            }
        };
        sentSection.SetBinding(VisualElement.IsVisibleProperty, nameof(RideConfigurationVM.SentSectionVisible));
        sentSection.Margin = (Thickness)FindResource("StandardTopMargin");

        var sentDivider = new DividerComponent();
        sentDivider.Margin = (Thickness)FindResource("LargerBottomMargin");
        sentSection.Children.Add(sentDivider);

        var sentRegistrationLabel = new Label();
        sentRegistrationLabel.SetBinding(Label.TextProperty, Translate("SentRegistration"));
        sentRegistrationLabel.TextTransform = TextTransform.Uppercase;
        Grid.SetRow(sentRegistrationLabel, 1);
        sentRegistrationLabel.SetValue(VisualElement.StyleProperty, FindResource("DescriptionMediumLabelGray"));
        sentSection.Children.Add(sentRegistrationLabel);

        var chooseSentEntry = new TextBoxEntry();
        chooseSentEntry.SetValue(TextBoxEntry.IsFocusableProperty, false);
        chooseSentEntry.SetValue(TextBoxEntry.RoleProperty, Role.Button);
        Grid.SetRow(chooseSentEntry, 2);
        chooseSentEntry.SetBinding(TextBoxEntry.TapCommandProperty, nameof(RideConfigurationVM.SelectSentCommand));
        chooseSentEntry.SetBinding(TextBoxEntry.PlaceholderProperty, Translate("ChooseSent"));
        chooseSentEntry.Margin = (Thickness)FindResource("SmallerTopMargin");
        chooseSentEntry.SetValue(TextBoxEntry.TextFontSizeProperty, (double)FindResource("DefaultFontSize"));
        chooseSentEntry.SetValue(TextBoxEntry.TextFontFamilyProperty, FindResource("DefaultRegularFont"));
        chooseSentEntry.SetAppTheme<object>(TextBoxEntry.IconProperty, "search_icon", "search_icon_dark_theme");
        sentSection.Children.Add(chooseSentEntry);

        var selectedSentsView = new CollectionView();
        selectedSentsView.IsGrouped = true;
        selectedSentsView.SetBinding(ItemsView.ItemsSourceProperty, nameof(RideConfigurationVM.SelectedSents));
        Grid.SetRow(selectedSentsView, 3);
        selectedSentsView.Margin = (Thickness)FindResource("StandardTopMargin");
        selectedSentsView.ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Vertical);
        selectedSentsView.GroupHeaderTemplate = new DataTemplate(LoadSentGroupHeaderTemplate);
        selectedSentsView.ItemTemplate = new DataTemplate(LoadSentItemTemplate);
        sentSection.Children.Add(selectedSentsView);
        body.Children.Add(sentSection);

        layout.SetValue(DefaultLayout.BodyProperty, body);

        var startRideButton = new PrimaryButton();
        startRideButton.SetBinding(Button.TextProperty, Translate("StartRide"));
        startRideButton.SetBinding(Button.CommandProperty, nameof(RideConfigurationVM.StartRideCommand));
        startRideButton.SetBinding(VisualElement.IsEnabledProperty, nameof(RideConfigurationVM.IsStartRideEnabled));
        layout.SetValue(DefaultLayout.FooterProperty, startRideButton);

        SetValue(VeldeRenPage.PageContentProperty, layout);
    }

    private object FindResource(string key)
    {
        // Page resources win over application resources with the same key.
        if (Resources.TryGetValue(key, out var value))
        {
            return value;
        }

        // The ResourceDictionary indexer throws KeyNotFoundException when neither dictionary holds
        // the key.
        return Microsoft.Maui.Controls.Application.Current.Resources[key];
    }

    private static BindingBase Translate(string key)
    {
        var translation = new TranslateExtension { Key = key };
        // Calls the markup extension directly outside XAML parsing, so a fresh service provider
        // stands in for the parser's context.
        return ((IMarkupExtension<BindingBase>)translation).ProvideValue(new Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider());
    }
}
