/*
 * Checks whether a point falls inside a view's rectangle, for either a native Android view or a
 * MAUI view. Each overload first reduces its view to x, y, width and height in pixels. It then
 * applies the shared bounds check, so the point must be in the same pixel space as those bounds.
 */
using Android.Runtime;
using Android.Views;
using Microsoft.Maui.Devices;
using View = Android.Views.View;

namespace Components.MAUI.Helpers;

internal static class ViewPositioningHelper
{
    internal static bool IsPointInView(double pointX, double pointY, View view)
    {
        var (viewX, viewY, viewWidth, viewHeight) = GetViewDims(view);

        return IsPointInView(pointX,
                             pointY,
                             viewX,
                             viewY,
                             viewWidth,
                             viewHeight);
    }

    internal static bool IsPointInView(double pointX,
                                       double pointY,
                                       Microsoft.Maui.Controls.View view)
    {
        var (viewX, viewY, viewWidth, viewHeight) = GetViewDims(view);

        return IsPointInView(pointX,
                             pointY,
                             viewX,
                             viewY,
                             viewWidth,
                             viewHeight);
    }

    /// <summary>
    /// The location comes from GetLocationOnScreen, so x and y are absolute screen pixels; width
    /// and height are the view's laid-out pixel size.
    /// </summary>
    private static (double viewX, double viewY, double viewWidth, double viewHeight) GetViewDims(View view)
    {
        var points = new int[2];
        view.GetLocationOnScreen(points);

        var (windowX, windowY, viewWidth, viewHeight) = points.Length >= 2 ? ((float)points[0], (float)points[1], view.Width, view.Height) : (view.GetX(), view.GetY(), view.Width, view.Height);

        return (windowX, windowY, viewWidth, viewHeight);
    }

    /// <summary>
    /// MAUI positions and sizes are in device-independent units. On Android they are multiplied by
    /// the display density; elsewhere they stay unchanged. X and Y are the view's own position
    /// values and are not converted to screen coordinates. For example, X 10 and Width 40 at
    /// density 2.5 give 25 and 100, which covers 25 to 125 pixels.
    /// </summary>
    private static (double viewX, double viewY, double viewWidth, double viewHeight) GetViewDims(Microsoft.Maui.Controls.View view)
    {
        var multiplier = DeviceInfo.Current.Platform == DevicePlatform.Android
                             ? DeviceDisplay.MainDisplayInfo.Density
                             : 1;

        var (viewX, viewY, viewWidth, viewHeight) = (view.X * multiplier, view.Y * multiplier, view.Width * multiplier, view.Height * multiplier);

        return (viewX, viewY, viewWidth, viewHeight);
    }

    /// <summary>
    /// Both edges are inclusive: with x 100 and width 50, points at 100 and 150 are inside, while
    /// 150.5 is not.
    /// </summary>
    private static bool IsPointInView(double pointX,
                                      double pointY,
                                      double viewX,
                                      double viewY,
                                      double viewWidth,
                                      double viewHeight) => pointX >= viewX && pointX <= viewX + viewWidth && pointY >= viewY && pointY <= viewY + viewHeight;
}
