using CommunityToolkit.Maui.Converters;
using Components.MAUI;
using Components.MAUI.Extensions;
using veldeRen.Classes.Base;
using veldeRen.Components;
using veldeRen.Components.Base;
using veldeRen.ViewModels.Ride;
using Microsoft.Maui.Controls.Xaml;

namespace veldeRen.Views.Ride;

public partial class RideInProgress : VeldeRenPanelPage
{
    /// <summary>
    /// Each content creation runs this factory and builds a fresh grid. Every path is relative to
    /// the inherited binding context.
    /// </summary>
    private DataTemplate CreateRideDetailsTemplate() => new DataTemplate(() =>
    {
        // Two equal star columns split the width in half, with 16 between them.
        var grid = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star)
            },
            ColumnSpacing = 16d
        };

        var leftColumn = new VerticalStackLayout { Spacing = 0d };
        Grid.SetColumn(leftColumn, 0);

        var titleLabel = new Label
        {
            Style = GetResource<Style>("LargeBoldText"),
            Margin = GetResource<Thickness>("StandardTopBottomMargin")
        };
        titleLabel.SetBinding(Label.TextProperty, new Binding("Title"));
        leftColumn.Children.Add(titleLabel);

        // The grid starts hidden, and the trigger shows it only while ShowSentVehicle is true.
        // Null or any other value keeps it hidden.
        var sentVehicleGrid = new Grid { IsVisible = false };
        sentVehicleGrid.Triggers.Add(new DataTrigger(typeof(Grid))
        {
            Binding = new Binding("ShowSentVehicle"),
            Value = true,
            Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = true } }
        });
        var sentVehicleComponent = new SentVehicleComponent();
        sentVehicleComponent.SetBinding(SentVehicleComponent.VehicleProperty, new Binding("SentVehicle"));
        sentVehicleGrid.Children.Add(sentVehicleComponent);
        leftColumn.Children.Add(sentVehicleGrid);

        // This hiding works like the sent grid, keyed on TolledRideInProgress through the dotted
        // RideService path.
        var vehicleGrid = new Grid { IsVisible = false };
        vehicleGrid.Triggers.Add(new DataTrigger(typeof(Grid))
        {
            Binding = new Binding("RideService.TolledRideInProgress"),
            Value = true,
            Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = true } }
        });
        var vehicleComponent = new VehicleComponent();
        vehicleComponent.SetBinding(VehicleComponentBase.RideConfigurationVehicleProperty, new Binding("RideConfiguration.Vehicle"));
        vehicleComponent.SetBinding(VehicleComponentBase.RechargeCommandProperty, new Binding("RechargeCommand"));
        // The multi-binding holds one input, so the card shows only when RideConfiguration.Vehicle
        // is not null.
        vehicleComponent.SetBinding(VisualElement.IsVisibleProperty, new MultiBinding
        {
            Converter = GetResource<IMultiValueConverter>("AllTrueMultiConverter"),
            Bindings =
            {
                new Binding("RideConfiguration.Vehicle", converter: GetResource<IValueConverter>("IsNotNullConverter"))
            }
        });
        vehicleGrid.Children.Add(vehicleComponent);
        leftColumn.Children.Add(vehicleGrid);
        grid.Children.Add(leftColumn);

        var rightColumn = new VerticalStackLayout { Spacing = 0d };
        Grid.SetColumn(rightColumn, 1);

        var tolledSwitch = new SwitchComponent
        {
            Margin = GetResource<Thickness>("LargerTopMargin"),
            Style = GetResource<Style>("VeldeRenSwitch")
        };
        tolledSwitch.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsTolledOptionVisible"));
        tolledSwitch.SetBinding(SwitchComponent.TitleProperty, Translate("TolledRide"));
        tolledSwitch.SetBinding(SwitchComponent.ToggledProperty, new Binding("IsTolled", BindingMode.TwoWay));
        tolledSwitch.SetBinding(SwitchComponent.CommandProperty, new Binding("HandleTolledSwitchCommand"));
        rightColumn.Children.Add(tolledSwitch);

        var tolledSeparator = new SeparatorLine { Margin = GetResource<Thickness>("LargerTopMargin") };
        // The separator colour follows the app theme. A missing colour key yields null, because
        // GetResource does not throw.
        tolledSeparator.SetAppThemeColor(BoxView.ColorProperty,
            GetResource<Color>("LightThemeSeparatorGray"),
            GetResource<Color>("DarkThemeSeparatorGray"));
        tolledSeparator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsTolledOptionVisible"));
        rightColumn.Children.Add(tolledSeparator);

        var tolledSection = new VerticalStackLayout { Spacing = 0d };
        tolledSection.SetBinding(VisualElement.IsVisibleProperty, new Binding("RideService.TolledRideInProgress"));

        var weightDeclaration = new WeightDeclarationComponent { Margin = GetResource<Thickness>("LargerTopMargin") };
        weightDeclaration.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsWeightSectionVisible"));
        weightDeclaration.SetBinding(WeightDeclarationComponent.ShowWeightInformationCommandProperty, new Binding("ShowWeightInformationCommand"));
        weightDeclaration.SetBinding(WeightDeclarationComponent.TravelingWithTrailerProperty, new Binding("TravelingWithTrailer", BindingMode.TwoWay));
        weightDeclaration.SetBinding(WeightDeclarationComponent.TravelingWithTrailerChangedCommandProperty, new Binding("HandleTravelingWithTrailerSwitchCommand"));
        tolledSection.Children.Add(weightDeclaration);

        var weightInformation = new WeightDeclarationInformationComponent { Margin = GetResource<Thickness>("TinyTopMargin") };
        // The information shows only while both TravelingWithTrailer and IsWeightSectionVisible
        // are true.
        weightInformation.SetBinding(VisualElement.IsVisibleProperty, new MultiBinding
        {
            Converter = GetResource<IMultiValueConverter>("AllTrueMultiConverter"),
            Bindings =
            {
                new Binding("TravelingWithTrailer"),
                new Binding("IsWeightSectionVisible")
            }
        });
        tolledSection.Children.Add(weightInformation);

        var weightSeparator = new SeparatorLine { Margin = GetResource<Thickness>("LargerTopMargin") };
        weightSeparator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsWeightSectionVisible"));
        weightSeparator.SetAppThemeColor(BoxView.ColorProperty,
            GetResource<Color>("LightThemeSeparatorGray"),
            GetResource<Color>("DarkThemeSeparatorGray"));
        tolledSection.Children.Add(weightSeparator);

        var tolledMapLayout = new HorizontalStackLayout
        {
            Margin = GetResource<Thickness>("StandardTopMargin"),
            HorizontalOptions = LayoutOptions.Center
        };
        // The map button is hidden during a sent ride because the sent section has its own map
        // button. When both rides run, only one Map button shows.
        tolledMapLayout.SetBinding(VisualElement.IsVisibleProperty,
            new Binding("RideService.SentRideInProgress", converter: new InvertedBoolConverter()));
        var tolledMapButton = new TransparentButton();
        tolledMapButton.SetBinding(Button.TextProperty, Translate("Map"));
        tolledMapButton.SetBinding(Button.CommandProperty, new Binding("GoToMapWithLocationsCommand"));
        tolledMapLayout.Children.Add(tolledMapButton);
        tolledSection.Children.Add(tolledMapLayout);
        rightColumn.Children.Add(tolledSection);

        var sentSection = new VerticalStackLayout { Spacing = 0d };
        sentSection.SetBinding(VisualElement.IsVisibleProperty, new Binding("RideService.SentRideInProgress"));

        var sentHeader = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Auto)
            },
            Margin = GetResource<Thickness>("LargerTopMargin")
        };

        var sentTitleLabel = new Label();
        Grid.SetColumn(sentTitleLabel, 0);
        sentTitleLabel.SetBinding(Label.TextProperty, Translate("SentApplications"));
        sentTitleLabel.Style = GetResource<Style>("DescriptionLabel");
        sentTitleLabel.TextTransform = TextTransform.Uppercase;
        sentHeader.Children.Add(sentTitleLabel);

        var sentCountLabel = new Label();
        Grid.SetColumn(sentCountLabel, 1);
        // The converter's result is wrapped by the format, so 3 displays as " (3)".
        sentCountLabel.SetBinding(Label.TextProperty, new Binding(
            "RideConfiguration.SENTConfig.SentList",
            converter: GetResource<IValueConverter>("ActiveSentCountConverter"),
            stringFormat: " ({0})"));
        sentCountLabel.Style = GetResource<Style>("DescriptionLabel");
        sentCountLabel.TextTransform = TextTransform.Uppercase;
        sentHeader.Children.Add(sentCountLabel);

        // Column 3 follows the star column, which pushes the button to the right edge. The -8 top
        // margin lifts it 8 units.
        var showSentListButton = new TransparentButton { Margin = new Thickness(0d, -8d, 0d, 0d) };
        Grid.SetColumn(showSentListButton, 3);
        showSentListButton.SetBinding(Button.TextProperty, Translate("Show"));
        showSentListButton.SetBinding(Button.CommandProperty, new Binding("ShowSentListCommand"));
        sentHeader.Children.Add(showSentListButton);
        sentSection.Children.Add(sentHeader);

        var sentInfo = new SentInfoComponent();
        // The card shows only when FirstActiveSentItem is not null. The same item goes in as the
        // More command's parameter.
        sentInfo.SetBinding(VisualElement.IsVisibleProperty,
            new Binding("FirstActiveSentItem", converter: GetResource<IValueConverter>("IsNotNullConverter")));
        sentInfo.SetBinding(SentInfoComponent.SentItemProperty, new Binding("FirstActiveSentItem"));
        sentInfo.SetBinding(SentInfoComponent.MoreCommandProperty, new Binding("OpenSentDetailsCommand"));
        sentInfo.SetBinding(SentInfoComponent.MoreCommandParameterProperty, new Binding("FirstActiveSentItem"));
        sentInfo.Margin = GetResource<Thickness>("StandardTopBottomMargin");
        // A tap on the card runs GoToSentDetailsCommand, separately from the card's More command.
        var sentInfoTap = new TapGestureRecognizer();
        sentInfoTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("GoToSentDetailsCommand"));
        sentInfo.GestureRecognizers.Add(sentInfoTap);
        sentSection.Children.Add(sentInfo);

        var sentMapLayout = new HorizontalStackLayout { HorizontalOptions = LayoutOptions.Center };
        var sentMapButton = new TransparentButton();
        sentMapButton.SetBinding(Button.TextProperty, Translate("Map"));
        sentMapButton.SetBinding(Button.CommandProperty, new Binding("GoToMapWithLocationsCommand"));
        sentMapLayout.Children.Add(sentMapButton);
        sentSection.Children.Add(sentMapLayout);
        rightColumn.Children.Add(sentSection);
        grid.Children.Add(rightColumn);

        return grid;
    });

    /// <summary>
    /// Page resources win. A null Application.Current counts as a miss. A missing key or a value of
    /// another type returns default without throwing, so a margin becomes zero and a style becomes
    /// null.
    /// </summary>
    private T GetResource<T>(string key)
    {
        if (Resources.TryGetValue(key, out var value)
            || (Microsoft.Maui.Controls.Application.Current?.Resources.TryGetValue(key, out value) ?? false))
        {
            return value is T typed ? typed : default;
        }

        return default;
    }

    /// <summary>
    /// A null service provider is passed, so this works only while TranslateExtension needs none to
    /// build its binding.
    /// </summary>
    private static BindingBase Translate(string key) =>
        ((IMarkupExtension<BindingBase>)new TranslateExtension { Key = key }).ProvideValue(null);
}
