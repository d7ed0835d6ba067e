/*
 * Content view that rebuilds its content from one of two data templates whenever the device
 * orientation changes. On load it subscribes to the static display-info event and applies the
 * current orientation at once. On unload it unsubscribes. Each switch creates a fresh view from
 * the template rather than reusing an earlier one.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
namespace veldeRen.Extensions.Orientation;

[ExcludeFromCodeCoverage]
public class OrientationDataTemplatesSwitcher : ContentView
{
    public static readonly BindableProperty PortraitTemplateProperty =
        BindableProperty.Create(nameof(PortraitTemplate), typeof(DataTemplate), typeof(OrientationDataTemplatesSwitcher));
    public Microsoft.Maui.Controls.DataTemplate PortraitTemplate  
    {  
        get => (Microsoft.Maui.Controls.DataTemplate)GetValue(PortraitTemplateProperty);  
        set => SetValue(PortraitTemplateProperty, value);  
    }  
  
    public static readonly BindableProperty LandscapeTemplateProperty =
        BindableProperty.Create(nameof(LandscapeTemplate), typeof(DataTemplate), typeof(OrientationDataTemplatesSwitcher));
    public Microsoft.Maui.Controls.DataTemplate LandscapeTemplate  
    {  
        get => (Microsoft.Maui.Controls.DataTemplate)GetValue(LandscapeTemplateProperty);  
        set => SetValue(LandscapeTemplateProperty, value);  
    }
    
    /// <summary>
    /// Subscription to the static display event is tied to Loaded and Unloaded. Because of this,
    /// the view only reacts while it is in the visual tree, and an unloaded view is no longer held
    /// by the static event.
    /// </summary>
    public OrientationDataTemplatesSwitcher()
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
        // The content swap is dispatched to the main thread, so the view change runs on the UI
        // thread whatever thread raised the event.
        MainThread.BeginInvokeOnMainThread(() =>
        {
            UpdateContentForOrientation(e.DisplayInfo.Orientation);
        });
    }

    private void UpdateContentForOrientation(DisplayOrientation orientation)
    {
        // Both templates are required; if either is missing, the current content is left
        // untouched.
        if (PortraitTemplate == null || LandscapeTemplate == null)
        {
            return;
        }
        
        // The old content is removed from any Layout parent before being cleared, so it is
        // detached rather than left attached elsewhere.
        if (Content != null)
        {
            if (Content.Parent is Layout oldParent)
            {
                oldParent.Children.Remove(Content);
            }

            Content = null;
        }
        
        // Only Landscape selects the landscape template; Portrait and any other orientation value
        // use the portrait template.
        var newContentView = orientation == DisplayOrientation.Landscape ? (View)LandscapeTemplate.CreateContent() : (View)PortraitTemplate.CreateContent();
        
        // A view can have only one parent, so the created view is detached from any Layout or
        // ContentView parent before it becomes this view's content.
        if (newContentView.Parent is Layout parentLayout)
        {
            parentLayout.Children.Remove(newContentView);
        }
        else if (newContentView.Parent is ContentView parentContentView)
        {
            parentContentView.Content = null;
        }
        
        Content = newContentView;
    }
}
