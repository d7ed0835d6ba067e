/*
 * Attached property that holds an Android page in portrait or landscape while it is visible. A
 * value other than Unknown hooks the page's Appearing and Disappearing events. On appearing, the
 * current activity's requested orientation is set from the stored value. On disappearing, it is
 * reset to unspecified so other pages may rotate freely.
 */
using System.Diagnostics.CodeAnalysis;
using Android.Content.PM;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;

namespace veldeRen.Extensions.Orientation;

/// <summary>
/// Lets a page keep one orientation: while the page is shown the activity asks for it; when the page
/// goes, any orientation is allowed again.
/// </summary>
[ExcludeFromCodeCoverage]
public static class PageOrientationExtension
{
    public static readonly BindableProperty ForceOrientationProperty =
        BindableProperty.CreateAttached("ForceOrientation", typeof(DisplayOrientation), typeof(PageOrientationExtension),
            DisplayOrientation.Unknown, propertyChanged: OnForceOrientationChanged);

    public static DisplayOrientation GetForceOrientation(BindableObject view) => (DisplayOrientation)view.GetValue(ForceOrientationProperty);

    public static void SetForceOrientation(BindableObject view, DisplayOrientation value) => view.SetValue(ForceOrientationProperty, value);

    /// <summary>
    /// Only pages react; the property set on any other bindable has no effect.
    /// </summary>
    private static void OnForceOrientationChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is not Page page)
        {
            return;
        }

        // Handlers are detached first so that setting the property again never subscribes twice;
        // setting it back to Unknown leaves them detached.
        page.Appearing -= OnPageAppearing;
        page.Disappearing -= OnPageDisappearing;

        if ((DisplayOrientation)newValue != DisplayOrientation.Unknown)
        {
            page.Appearing += OnPageAppearing;
            page.Disappearing += OnPageDisappearing;
        }
    }

    /// <summary>
    /// The value is read from the page again at each appearance; Landscape requests landscape, and
    /// any other value requests portrait.
    /// </summary>
    private static void OnPageAppearing(object sender, EventArgs e) =>
        RequestOrientation(GetForceOrientation((Page)sender) == DisplayOrientation.Landscape ? ScreenOrientation.Landscape : ScreenOrientation.Portrait);

    private static void OnPageDisappearing(object sender, EventArgs e) => RequestOrientation(ScreenOrientation.Unspecified);

    private static void RequestOrientation(ScreenOrientation orientation)
    {
        // With no current activity the request is skipped without error.
        if (Platform.CurrentActivity is { } activity)
        {
            activity.RequestedOrientation = orientation;
        }
    }
}
