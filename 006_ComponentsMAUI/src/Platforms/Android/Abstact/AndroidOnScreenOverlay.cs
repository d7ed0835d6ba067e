/*
 * Supplies the Android host view for an on-screen overlay and the MAUI activity that owns it.
 * GetParentView takes the content view of the current activity's window. When the first MAUI
 * window has a modal page open, it moves up to that view's root view, and it stores the result in
 * OnScreenOverlayParentView. GetMauiActivity uses the current activity when it is a
 * MauiAppCompatActivity and otherwise searches the application's windows for one.
 */
using System.Linq;
using Android.Views;
using Components.MAUI.Abstract;
using Microsoft.Maui.Platform;

namespace Components.MAUI.Platforms.Android.Abstact;

/// <summary>
/// Android On-Screen-Overlay base class.
/// </summary>
public abstract class AndroidOnScreenOverlay : OnScreenOverlayBase<global::Android.Views.View>
{
    /// <summary>
    /// Gets the parent view for the On-Screen-Overlay.
    /// </summary>
    protected override void GetParentView()
    {
        var parentView = (global::Android.Views.View)global::Microsoft.Maui.ApplicationModel.Platform.CurrentActivity?.Window?.DecorView.FindViewById(global::Android.Resource.Id.Content)!;

        if (IsModalPageActive())
        {
            parentView = parentView?.RootView;
        }

        OnScreenOverlayParentView = parentView;
    }

    /// <summary>
    /// Only the first window is inspected. It returns true when that window's page has at least one
    /// modal page, and false when there is no application, window or navigation.
    /// </summary>
    private static bool IsModalPageActive()
    {
        var window = global::Microsoft.Maui.Controls.Application.Current?.Windows;

        if (window is { Count: > 0 })
        {
            var page = window[0]?.Page;
            var navigation = page?.Navigation;
            var modalStack = navigation?.ModalStack;

            return modalStack is { Count: > 0 };
        }

        return false;
    }

    /// <summary>
    /// Gets the Maui Android Activity.
    /// </summary>
    /// <returns></returns>
    protected static global::Android.App.Activity GetMauiActivity()
    {
        if (global::Microsoft.Maui.ApplicationModel.Platform.CurrentActivity is global::Microsoft.Maui.MauiAppCompatActivity)
        {
            return global::Microsoft.Maui.ApplicationModel.Platform.CurrentActivity;
        }

        // Maps a window to the activity behind its page handler's context, or null when any link
        // is missing.
        static global::Android.App.Activity? Selector(global::Microsoft.Maui.Controls.Window w) => w.Page?.Handler?.MauiContext?.Context?.GetActivity();
        var mauiAppCompatActivity = global::Microsoft.Maui.Controls.Application.Current?.Windows?.Select(Selector).OfType<global::Microsoft.Maui.MauiAppCompatActivity>().FirstOrDefault();

        // When no window yields a MauiAppCompatActivity, the current activity is returned whatever
        // its type.
        return mauiAppCompatActivity ?? global::Microsoft.Maui.ApplicationModel.Platform.CurrentActivity!;
    }
}
