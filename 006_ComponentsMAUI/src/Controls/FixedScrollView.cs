/*
 * Adds ScrollToPosition, which moves the native Android view straight to the given pixel offsets.
 */
using Android.Views;
using Microsoft.Maui.Controls;

namespace Components.MAUI.Controls;
public class FixedScrollView : ScrollView
{
    public FixedScrollView() : base() { }

    public void ScrollToPosition(int horizontalPosition, int verticalPosition)
    {
        // Does nothing while no handler is attached.
        if (Handler?.PlatformView is Android.Views.View view)
        {
            view.ScrollTo(horizontalPosition, verticalPosition);
        }
    }
}
