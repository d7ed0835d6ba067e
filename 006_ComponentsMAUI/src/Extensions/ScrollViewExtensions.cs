/*
 * Scrolls a ScrollView so a child view's top-left corner lands at the viewport origin, by mapping
 * the child's drawing rectangle into the scroll container's coordinates; without both native views
 * it does nothing.
 */
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Button = Microsoft.Maui.Controls.Button;
using View = Android.Views.View;

namespace Components.MAUI.Extensions;

public static class ScrollViewExtensions
{
    public static void ScrollToView(this ScrollView scrollView, Microsoft.Maui.Controls.View view)
    {
        if (scrollView?.Handler?.PlatformView is not ViewGroup viewGroup
            || view?.Handler?.PlatformView is not View childView)
        {
            return;
        }

        using var r = new Android.Graphics.Rect();

        childView.GetDrawingRect(r);
        viewGroup.OffsetDescendantRectToMyCoords(childView, r);
        viewGroup.ScrollTo(r.Left, r.Top);
    }
}
