/*
 * Hides the Android soft keyboard for an input view by asking the input method manager to hide
 * input for its native view's window; on other platforms, or before a handler exists, it does
 * nothing.
 */
using System.Diagnostics.CodeAnalysis;
using Android.Content;
using Android.Views;
using Android.Views.InputMethods;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;

namespace Components.MAUI.Helpers;

public static class KeyboardHelper
{
    public static void HideKeyboard([NotNull] InputView editor)
    {
        if (DeviceInfo.Platform != DevicePlatform.Android || editor.Handler is null)
        {
            return;
        }

        Android.Views.View parent = editor.Handler.PlatformView as Android.Views.View;
        Context context = parent?.Context;

        (context?.GetSystemService(Context.InputMethodService) as InputMethodManager)?.HideSoftInputFromWindow(parent.WindowToken, HideSoftInputFlags.None);
    }
}
