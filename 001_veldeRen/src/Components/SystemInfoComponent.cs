/*
 * Shows three state icons between a translated title and an info button, and takes their states
 * from RideMonitorService. When the monitor is replaced, the handler moves from the old monitor to
 * the new one if they raise PropertyChanged, and the icons are redrawn at once. After that, every
 * property change of the monitor redraws all three icons on the UI thread. Each icon name is built
 * from the current value of one monitor state.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using Components.MAUI;
using Components.MAUI.Extensions;
using veldeRen.Application.Contracts.Infrastructure;

namespace veldeRen.Components;

/// <summary>
/// The ride's system state: location collection, data sending and battery, each as an icon
/// following the ride monitor, with an info button running ShowSystemInfoCommand.
/// </summary>
[ExcludeFromCodeCoverage]
public class SystemInfoComponent : ContentView
{
    public static readonly BindableProperty RideMonitorServiceProperty = BindableProperty.Create(
        nameof(RideMonitorService), typeof(IRideMonitorService), typeof(SystemInfoComponent), null,
        propertyChanged: (bindable, oldValue, newValue) => ((SystemInfoComponent)bindable).OnRideMonitorServiceChanged(oldValue, newValue));

    public static readonly BindableProperty ShowSystemInfoCommandProperty = BindableProperty.Create(
        nameof(ShowSystemInfoCommand), typeof(ICommand), typeof(SystemInfoComponent), null);

    private readonly Image _locationImage = new() { HeightRequest = 24d };
    private readonly Image _dataSendImage = new() { HeightRequest = 24d };
    private readonly Image _batteryImage = new() { HeightRequest = 24d };

    public IRideMonitorService RideMonitorService
    {
        get => (IRideMonitorService)GetValue(RideMonitorServiceProperty);
        set => SetValue(RideMonitorServiceProperty, value);
    }

    public ICommand ShowSystemInfoCommand
    {
        get => (ICommand)GetValue(ShowSystemInfoCommandProperty);
        set => SetValue(ShowSystemInfoCommandProperty, value);
    }

    public SystemInfoComponent()
    {
        var grid = new Grid
        {
            ColumnDefinitions = { new ColumnDefinition(GridLength.Auto), new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Auto) },
            ColumnSpacing = 8d
        };

        var title = new Label { TextTransform = TextTransform.Uppercase, VerticalOptions = LayoutOptions.Center };
        title.SetBinding(Label.TextProperty, ((IMarkupExtension<BindingBase>)new TranslateExtension { Key = "SystemState" }).ProvideValue(null));
        grid.Children.Add(title);

        // The middle column is Star, so the icons stay centered in whatever width the title and
        // the button leave.
        var states = new HorizontalStackLayout { Spacing = 12d, HorizontalOptions = LayoutOptions.Center, Children = { _locationImage, _dataSendImage, _batteryImage } };
        Grid.SetColumn(states, 1);
        grid.Children.Add(states);

        var infoButton = new IconButton();
        // SetAppTheme chooses the light or dark icon name and switches when the theme changes.
        infoButton.SetAppTheme<object>(IconButton.IconSourceProperty, "configuration_info_icon", "configuration_info_icon_dark");
        infoButton.SetBinding(IconButton.CommandProperty, new Binding(nameof(ShowSystemInfoCommand), source: this));
        Grid.SetColumn(infoButton, 2);
        grid.Children.Add(infoButton);

        Content = grid;
    }

    private void OnRideMonitorServiceChanged(object oldValue, object newValue)
    {
        // Unsubscribing the old monitor stops it from calling into this component after it has
        // been replaced.
        if (oldValue is INotifyPropertyChanged oldMonitor)
            oldMonitor.PropertyChanged -= OnRideMonitorPropertyChanged;

        if (newValue is INotifyPropertyChanged newMonitor)
            newMonitor.PropertyChanged += OnRideMonitorPropertyChanged;

        // Redraws at once, so the icons are correct before the monitor's next change.
        UpdateStates();
    }

    /// <summary>
    /// Dispatched to the UI thread because the image sources change there. Any property name
    /// redraws all three icons.
    /// </summary>
    private void OnRideMonitorPropertyChanged(object sender, PropertyChangedEventArgs e) => Dispatcher.Dispatch(UpdateStates);

    private void UpdateStates()
    {
        var monitor = RideMonitorService;
        // With no monitor set, the icons keep their previous sources.
        if (monitor is null)
            return;

        // Each name is a prefix followed by the state's text in lower case. For example, a state
        // whose text is Active gives gps_active, and every such name must match an image the app
        // ships.
        _locationImage.Source = $"gps_{monitor.LocalizationCollectionState.ToString().ToLowerInvariant()}";
        _dataSendImage.Source = $"data_send_{monitor.LocalizationDataSendState.ToString().ToLowerInvariant()}";
        _batteryImage.Source = $"battery_{monitor.BatteryState.ToString().ToLowerInvariant()}";
    }
}
