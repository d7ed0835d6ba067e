/*
 * Content view that shows one of two preassigned views depending on device orientation. The same
 * two instances are swapped back and forth rather than recreated. It listens to the static
 * display-info event only between Loaded and Unloaded, and applies the current orientation as soon
 * as it loads.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;

namespace veldeRen.Extensions.Orientation;

[ExcludeFromCodeCoverage]
public class OrientationViewsSwitcher : ContentView
{
    public static readonly BindableProperty PortraitProperty =
        BindableProperty.Create(nameof(Portrait), typeof(object), typeof(OrientationViewsSwitcher));
    public object Portrait
    {
        get => GetValue(PortraitProperty);
        set => SetValue(PortraitProperty, value);
    }

    public static readonly BindableProperty LandscapeProperty =
        BindableProperty.Create(nameof(Landscape), typeof(object), typeof(OrientationViewsSwitcher));
    public object Landscape
    {
        get => GetValue(LandscapeProperty);
        set => SetValue(LandscapeProperty, value);
    }
    
    /// <summary>
    /// Subscribing on load and unsubscribing on unload limits updates to the time the view is in
    /// the visual tree.
    /// </summary>
    public OrientationViewsSwitcher()
    {
        Loaded += OnLoaded;
        Unloaded += OnUnloaded;
    }

    private void OnLoaded(object sender, EventArgs e)
    {
        DeviceDisplay.MainDisplayInfoChanged += OnOrientationChanged;
        UpdateContentForOrientation(DeviceDisplay.MainDisplayInfo.Orientation);
    }

    private void OnUnloaded(object sender, EventArgs e)
    {
        DeviceDisplay.MainDisplayInfoChanged -= OnOrientationChanged;
    }

    private void OnOrientationChanged(object sender, DisplayInfoChangedEventArgs e)
    {
        // Orientation changes are applied through the main thread so Content is set on the UI
        // thread.
        MainThread.BeginInvokeOnMainThread(() =>
        {
            UpdateContentForOrientation(e.DisplayInfo.Orientation);
        });
    }

    private void UpdateContentForOrientation(DisplayOrientation orientation)
    {
        // Both views must be set; otherwise orientation changes are ignored.
        if (Portrait == null || Landscape == null)
        {
            return;
        }
        
        // Landscape shows the Landscape value, and every other orientation shows Portrait. Both
        // values are cast to View, so anything else stored there throws InvalidCastException.
        Content = orientation == DisplayOrientation.Landscape ? (View)Landscape : (View)Portrait;
    }
}
