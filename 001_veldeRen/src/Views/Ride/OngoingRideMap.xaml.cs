/*
 * Builds a page in code that shows an ongoing ride on a map, with one layout for portrait and one
 * for landscape, each holding its own map. The constructor builds both layouts, binds the page to
 * the view model and starts Generate. Generate loads the view model's data once through the
 * portrait pass, then reuses that data to fill the landscape map. Each pass adds a start pin and a
 * current-position pin, moves the map to the view model's region and inserts the ride line. Styles
 * and margins are looked up first in the page's own resources, then in the application's.
 */
using Components.MAUI;
using Components.MAUI.Accessibility.Base;
using Components.MAUI.Extensions;
using veldeRen.Classes.Base;
using veldeRen.Extensions.Orientation;
using veldeRen.ViewModels.Ride;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Maps;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Maps;
using Location = Microsoft.Maui.Devices.Sensors.Location;
using Map = Microsoft.Maui.Controls.Maps.Map;

namespace veldeRen.Views.Ride;

public partial class OngoingRideMap : VeldeRenPage
{
    /// <summary>
    /// Created in InitializeComponent, so both maps exist before Generate touches them; each layout
    /// owns exactly one of them.
    /// </summary>
    private Map MapP;
    private Map MapL;

    public OngoingRideMap(OngoingRideMapVM vm)
    {
        InitializeComponent();
        BindingContext = vm;

        Generate();
    }

    /// <summary>
    /// Runs the passes in order because only GenerateP calls InitData; GenerateL reads the same
    /// view model state and depends on it already being loaded.
    /// </summary>
    private async void Generate()
    {
        await GenerateP();
        await Task.Delay(1600);
        await GenerateL();
    }
    
    private async Task GenerateP()
    {
        // The binding context must already be an OngoingRideMapVM, which the constructor ensures
        // by setting it before calling Generate.
        var vm = (OngoingRideMapVM)BindingContext;
        await vm.InitData();

        #region Generate Pins

        // The start pin is added only when the start time is not the "-" placeholder.
        if (vm.StartingLocationDateTime != "-")
        {
            var pin1 = new Pin
            {
                Label = vm.StartingLocationDateTime,
                Address = vm.StartingLocationName,
                Type = PinType.Place,
                Location = vm.ActualStartingLocation,
                Anchor = new Point(0.5, 1.0),
                AnchorPosition = new Point(0.5,0.0),
                ImageSource = "ride_start"
            };
            MapP.Pins.Add(pin1);
        }

        // The second pin takes its position from the first entry in Rides, so it is skipped when
        // Rides is null or empty.
        if (vm.Rides != null && vm.Rides.Count > 0)
        {
            var pin2 = new Pin
            {
                Label = vm.StartingLocationDateTime,
                Address = vm.StartingLocationName,
                Type = PinType.Place,
                Location = vm.Rides.First().Location,
                Anchor = new Point(0.5, 1.0),
                AnchorPosition = new Point(0.5,0.0),
                ImageSource = "location_on_map"
            };
            MapP.Pins.Add(pin2);
        }

        #endregion

        #region Update Map

        // The region is applied before the line is inserted, and the line is added 200 ms later.
        MapP.MoveToRegion(vm.MapRegion);

        await Task.Delay(200);
        // Index 0 puts the line first in MapElements; the landscape pass inserts this same MapLine
        // instance into its own map.
        MapP.MapElements.Insert(0, vm.MapLine);

        #endregion
    }

    private async Task GenerateL()
    {
        var vm = (OngoingRideMapVM)BindingContext;
        // Keeps the region's centre and longitude span but replaces the latitude span with
        // ActualMapCenter, writing the result back to the view model so any later reader of
        // MapRegion sees the new span.
        vm.MapRegion = new MapSpan(vm.MapRegion.Center, vm.ActualMapCenter, vm.MapRegion.LongitudeDegrees);
        
        #region Generate Pins
        
        if (vm.StartingLocationDateTime != "-")
        {
            var pin1 = new Pin
            {
                Label = vm.StartingLocationDateTime,
                Address = vm.StartingLocationName,
                Type = PinType.Place,
                Location = vm.ActualStartingLocation,
                Anchor = new Point(0.5, 1.0),
                AnchorPosition = new Point(0.5,0.0),
                ImageSource = "ride_start"
            };
            MapL.Pins.Add(pin1);
        }

        if (vm.Rides != null && vm.Rides.Count > 0)
        {
            var pin2 = new Pin
            {
                Label = vm.StartingLocationDateTime,
                Address = vm.StartingLocationName,
                Type = PinType.Place,
                Location = vm.Rides.First().Location,
                Anchor = new Point(0.5, 1.0),
                AnchorPosition = new Point(0.5,0.0),
                ImageSource = "location_on_map"
            };
            MapL.Pins.Add(pin2);
        }

        #endregion
        
        #region Update Map

        MapL.MoveToRegion(vm.MapRegion);

        await Task.Delay(200);
        MapL.MapElements.Insert(0, vm.MapLine);
        
        #endregion
    }

    #region Layout

    /// <summary>
    /// Resources are registered before either layout is built, because the layout builders read
    /// ItemGrid, ItemHomeImage and CustomHeaderMargin through FindResource. Both layouts are built
    /// up front and handed to the switcher, so both maps are live at once.
    /// </summary>
    private void InitializeComponent()
    {
        var itemGrid = new Style(typeof(Grid));
        itemGrid.Setters.Add(new Setter
        {
            Property = Grid.RowDefinitionsProperty,
            Value = new RowDefinitionCollection(new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Auto))
        });
        itemGrid.Setters.Add(new Setter
        {
            Property = Grid.ColumnDefinitionsProperty,
            Value = new ColumnDefinitionCollection(new ColumnDefinition(GridLength.Auto), new ColumnDefinition(GridLength.Star))
        });
        itemGrid.Setters.Add(new Setter { Property = Grid.RowSpacingProperty, Value = 6d });
        itemGrid.Setters.Add(new Setter { Property = Grid.ColumnSpacingProperty, Value = 12d });
        Resources.Add("ItemGrid", itemGrid);

        var homeImageSource = new Setter { Property = Image.SourceProperty };
        homeImageSource.Value = ThemeBinding(homeImageSource, Image.SourceProperty, "ic_home", "ic_home_dark");
        var itemHomeImage = new Style(typeof(Image));
        itemHomeImage.Setters.Add(homeImageSource);
        Resources.Add("ItemHomeImage", itemHomeImage);

        Resources.Add("CustomHeaderMargin", new Thickness(0, -24, 0, 0));

        MapP = new Map { StyleId = "MapP" };
        MapL = new Map { StyleId = "MapL" };

        INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
        NameScope.SetNameScope(this, nameScope);
        nameScope.RegisterName("MapP", MapP);
        nameScope.RegisterName("MapL", MapL);

        SetBinding(VeldeRenPageBase.LoaderVisibleProperty, new Binding(nameof(OngoingRideMapVM.IsLoading)));

        var switcher = new OrientationViewsSwitcher();
        switcher.SetValue(OrientationViewsSwitcher.PortraitProperty, CreatePortraitLayout(switcher));
        switcher.SetValue(OrientationViewsSwitcher.LandscapeProperty, CreateLandscapeLayout(switcher));

        SetValue(VeldeRenPage.PageContentProperty, switcher);
    }

    /// <summary>
    /// Rows are navbar (0), header and refresh button (1), map (2) and the scrolling details (3);
    /// the navbar sets no row, so it takes the grid's default row 0.
    /// </summary>
    private Grid CreatePortraitLayout(OrientationViewsSwitcher switcher)
    {
        var portrait = new Grid
        {
            Style = (Style)FindResource("ApplicationContainerGrid"),
            RowDefinitions = new RowDefinitionCollection(
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Star)),
            RowSpacing = 24,
            ColumnDefinitions = new ColumnDefinitionCollection(
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Auto))
        };

        portrait.Children.Add(new NavBar { Style = (Style)FindResource("VeldeRenNavbar") });
        portrait.Children.Add(CreateHeader());
        portrait.Children.Add(CreateRefreshButton());

        // A manual disconnect policy keeps the map's handler attached when the switcher takes this
        // layout off screen.
        HandlerProperties.SetDisconnectPolicy(MapP, HandlerDisconnectPolicy.Manual);
        Grid.SetRow(MapP, 2);
        Grid.SetColumnSpan(MapP, 2);
        MapP.HeightRequest = 300;
        MapP.SetBinding(Map.ItemsSourceProperty, new Binding(nameof(OngoingRideMapVM.Pins)));

        // Each item of Pins is a labelled position shown as a pin.
        MapP.ItemTemplate = new DataTemplate(CreatePinTemplate);
        portrait.Children.Add(MapP);

        // The details grid puts a separator in row 0, the heading in row 1 and the two location
        // items in rows 2 and 3.
        var details = new Grid
        {
            RowDefinitions = new RowDefinitionCollection(
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto)),
            RowSpacing = 24,
            ColumnDefinitions = new ColumnDefinitionCollection(
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Auto))
        };

        var separator = new SeparatorLine();
        Grid.SetColumnSpan(separator, 2);
        details.Children.Add(separator);
        details.Children.Add(CreateLocationHeading(1));
        details.Children.Add(CreateLocationItem(2, nameof(OngoingRideMapVM.IsCurrentLocationVisible), "Application", nameof(OngoingRideMapVM.CurrentLocationDateTime)));
        details.Children.Add(CreateLocationItem(3, nameof(OngoingRideMapVM.IsStartLocationVisible), "Start", nameof(OngoingRideMapVM.StartingLocationDateTime)));

        var scroll = new ScrollView
        {
            VerticalScrollBarVisibility = ScrollBarVisibility.Never,
            Content = details
        };
        Grid.SetRow(scroll, 3);
        Grid.SetColumnSpan(scroll, 2);
        portrait.Children.Add(scroll);

        return portrait;
    }

    /// <summary>
    /// Columns split the width 40:60 after the 16-unit spacing; at 1000 units wide that gives 393.6
    /// for the details and 590.4 for the map.
    /// </summary>
    private Grid CreateLandscapeLayout(OrientationViewsSwitcher switcher)
    {
        var landscape = new Grid
        {
            Style = (Style)FindResource("ApplicationContainerGrid"),
            RowDefinitions = new RowDefinitionCollection(
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Star)),
            RowSpacing = 24,
            ColumnDefinitions = new ColumnDefinitionCollection(
                new ColumnDefinition(new GridLength(40, GridUnitType.Star)),
                new ColumnDefinition(new GridLength(60, GridUnitType.Star))),
            ColumnSpacing = 16
        };

        var navBar = new NavBar { Style = (Style)FindResource("VeldeRenNavbar") };
        Grid.SetColumnSpan(navBar, 2);
        landscape.Children.Add(navBar);
        landscape.Children.Add(CreateHeader());

        var refresh = CreateRefreshButton();
        // In landscape the button sits in the 60% column, so it is pushed to the end to line up
        // with the right edge.
        refresh.SetValue(View.HorizontalOptionsProperty, LayoutOptions.End);
        landscape.Children.Add(refresh);

        var details = new Grid
        {
            RowDefinitions = new RowDefinitionCollection(
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto)),
            RowSpacing = 24,
            ColumnDefinitions = new ColumnDefinitionCollection(
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Auto))
        };

        // Unlike portrait there is no separator here, so the heading starts at row 0.
        details.Children.Add(CreateLocationHeading(0));
        details.Children.Add(CreateLocationItem(1, nameof(OngoingRideMapVM.IsCurrentLocationVisible), "Application", nameof(OngoingRideMapVM.CurrentLocationDateTime)));
        details.Children.Add(CreateLocationItem(2, nameof(OngoingRideMapVM.IsStartLocationVisible), "Start", nameof(OngoingRideMapVM.StartingLocationDateTime)));

        var scroll = new ScrollView
        {
            VerticalScrollBarVisibility = ScrollBarVisibility.Never,
            Content = details
        };
        Grid.SetRow(scroll, 2);
        Grid.SetColumn(scroll, 0);
        landscape.Children.Add(scroll);

        HandlerProperties.SetDisconnectPolicy(MapL, HandlerDisconnectPolicy.Manual);
        Grid.SetRow(MapL, 2);
        Grid.SetColumn(MapL, 1);
        // Unboxing to Thickness needs StandardBottomMargin to exist in page or application
        // resources, since FindResource returns null when the key is absent.
        MapL.SetValue(View.MarginProperty, (Thickness)FindResource("StandardBottomMargin"));
        MapL.SetBinding(Map.ItemsSourceProperty, new Binding(nameof(OngoingRideMapVM.Pins)));

        MapL.ItemTemplate = new DataTemplate(CreatePinTemplate);
        landscape.Children.Add(MapL);

        return landscape;
    }

    /// <summary>
    /// Used as a DataTemplate factory, so each call returns a fresh Pin; bindings resolve by the
    /// MapLocation property names Location and Label.
    /// </summary>
    private static object CreatePinTemplate()
    {
        var pin = new Pin { Type = PinType.Place };
        pin.SetBinding(Pin.LocationProperty, new Binding(nameof(Model.Common.Map.MapLocation.Location)));
        pin.SetBinding(Pin.LabelProperty, new Binding(nameof(Model.Common.Map.MapLocation.Label)));
        return pin;
    }

    private Header CreateHeader()
    {
        var header = new Header();
        header.SetValue(View.MarginProperty, (Thickness)FindResource("CustomHeaderMargin"));
        Grid.SetRow(header, 1);
        header.SetValue(Label.VerticalTextAlignmentProperty, TextAlignment.Center);
        // The text comes from a translation binding keyed "LocationOnMap" rather than a fixed
        // string.
        header.SetBinding(Label.TextProperty, Translate(header, Label.TextProperty, "LocationOnMap"));
        return header;
    }

    /// <summary>
    /// Placed in row 1, column 1, next to the header, with its icon switching between light and
    /// dark images by app theme.
    /// </summary>
    private IconButton CreateRefreshButton()
    {
        var button = new IconButton();
        button.SetValue(View.MarginProperty, (Thickness)FindResource("CustomHeaderMargin"));
        Grid.SetRow(button, 1);
        Grid.SetColumn(button, 1);
        button.SetBinding(IconButton.IconSourceProperty, ThemeBinding(button, IconButton.IconSourceProperty, "refresh", "refresh_dark_theme"));
        button.SetBinding(AccessibleElement.CommandProperty, new Binding(nameof(OngoingRideMapVM.RefreshCommand)));
        return button;
    }

    private Label CreateLocationHeading(int row)
    {
        var heading = new Label { Style = (Style)FindResource("DefaultBoldText") };
        Grid.SetRow(heading, row);
        Grid.SetColumnSpan(heading, 2);
        heading.SetBinding(Label.TextProperty, Translate(heading, Label.TextProperty, "Location"));
        heading.FontSize = (double)FindResource("LargeFontSize");
        return heading;
    }

    /// <summary>
    /// The ItemGrid style gives two auto rows and an auto/star column pair: the image spans both
    /// rows in column 0, the translated title sits above the bound value in column 1. titleKey is a
    /// translation key, while visibilityPath and valuePath are binding paths on the view model.
    /// </summary>
    private Grid CreateLocationItem(int row, string visibilityPath, string titleKey, string valuePath)
    {
        var item = new Grid { Style = (Style)FindResource("ItemGrid") };
        Grid.SetRow(item, row);
        Grid.SetColumnSpan(item, 2);
        item.SetBinding(IsVisibleProperty, new Binding(visibilityPath));

        var image = new Image { Style = (Style)FindResource("ItemHomeImage") };
        Grid.SetRowSpan(image, 2);
        item.Children.Add(image);

        var title = new Label
        {
            Style = (Style)FindResource("SmallHeaderLabel"),
            TextTransform = TextTransform.Uppercase
        };
        Grid.SetRow(title, 0);
        Grid.SetColumn(title, 1);
        title.SetBinding(Label.TextProperty, Translate(title, Label.TextProperty, titleKey));
        item.Children.Add(title);

        var value = new Label { Style = (Style)FindResource("DefaultAppSmallText") };
        Grid.SetRow(value, 1);
        Grid.SetColumn(value, 1);
        value.SetBinding(Label.TextProperty, new Binding(valuePath));
        item.Children.Add(value);

        return item;
    }

    /// <summary>
    /// Returns the page resource when present, otherwise the application resource, otherwise null;
    /// the out value is already null after a failed first lookup, so a missing Application.Current
    /// also yields null.
    /// </summary>
    private object? FindResource(string key)
    {
        if (Resources.TryGetValue(key, out var value))
            return value;

        Microsoft.Maui.Controls.Application.Current?.Resources.TryGetValue(key, out value);
        return value;
    }

    /// <summary>
    /// Calls the markup extension's ProvideValue directly so a binding can be produced in code,
    /// passing the target object and property through MarkupTarget.
    /// </summary>
    private static BindingBase Translate(object target, BindableProperty property, string key)
    {
        IMarkupExtension<BindingBase> extension = new TranslateExtension { Key = key };
        return extension.ProvideValue(new MarkupTarget(target, property));
    }

    private static BindingBase ThemeBinding(object target, BindableProperty property, string light, string dark)
    {
        // Default is set to the light value so an unspecified theme falls back to the light image.
        IMarkupExtension<BindingBase> extension = new AppThemeBindingExtension
        {
            Light = light,
            Dark = dark,
            Default = light
        };
        return extension.ProvideValue(new MarkupTarget(target, property));
    }

    /// <summary>
    /// A minimal service provider for ProvideValue: it answers only requests for
    /// IProvideValueTarget, with itself, and returns null for any other service type.
    /// </summary>
    private sealed class MarkupTarget : IServiceProvider, IProvideValueTarget
    {
        public MarkupTarget(object targetObject, object targetProperty)
        {
            TargetObject = targetObject;
            TargetProperty = targetProperty;
        }

        public object TargetObject { get; }

        public object TargetProperty { get; }

        public object? GetService(Type serviceType) =>
            serviceType == typeof(IProvideValueTarget) ? this : null;
    }

    #endregion
}
