/*
 * Closes a swipe view when the device orientation changes. The change is detected through a Width
 * mapping that is appended once to the shared SwipeViewHandler mapper. Each instance remembers the
 * orientation it last saw and requests a close only when the current orientation differs.
 * AutoClose is a bindable flag with no behavior here.
 */
using Android.Media;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Handlers;

namespace Components.MAUI.Controls;

public class FixedSwipeView : SwipeView
{
    private DisplayOrientation _currentOrientation;
    private static bool _mappingAdded;
    public FixedSwipeView()
    {
        // Captured at construction, so width changes within the starting orientation do not close
        // the view.
        _currentOrientation = DeviceDisplay.Current.MainDisplayInfo.Orientation;
        // Appended once to the shared mapper; each call is forwarded to the FixedSwipeView
        // being mapped.
        if (!_mappingAdded)
        {
            _mappingAdded = true;
            SwipeViewHandler.Mapper.AppendToMapping(nameof(Width), (handler, view) => (view as FixedSwipeView)?.OnWidthPropertyChanged(handler, view));
        }
    }

    public static readonly BindableProperty AutoCloseProperty =
    BindableProperty.Create(nameof(AutoClose), typeof(bool), typeof(FixedSwipeView), default(bool));

    public bool AutoClose
    {
        get => (bool)GetValue(AutoCloseProperty);
        set => SetValue(AutoCloseProperty, value);
    }

    private void OnWidthPropertyChanged(ISwipeViewHandler handler, ISwipeView swipeView)
    {
        if (_currentOrientation == DeviceDisplay.Current.MainDisplayInfo.Orientation)
            return;

        // false requests a close without animation. The new orientation is saved afterwards, so
        // later width changes in that same orientation are ignored.
        swipeView.RequestClose(new SwipeViewCloseRequest(false));
        _currentOrientation = DeviceDisplay.Current.MainDisplayInfo.Orientation;

    }
}
