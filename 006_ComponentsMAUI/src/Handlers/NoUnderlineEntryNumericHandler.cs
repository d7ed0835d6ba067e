/*
 * Android numeric entry handler that keeps the stock EditText but clears its background tint and
 * asks for numeric input.
 */
using Android.Text;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;
using Colors = Microsoft.Maui.Graphics.Colors;

namespace Components.MAUI.Handlers;

public class NoUnderlineEntryNumericHandler : EntryHandler
{
    protected override AndroidX.AppCompat.Widget.AppCompatEditText CreatePlatformView()
    {
        var appCompatEditText = base.CreatePlatformView();
        // A transparent tint list hides the underline drawn by the EditText background while
        // leaving the drawable in place.
        appCompatEditText.BackgroundTintList =
            Android.Content.Res.ColorStateList.ValueOf(Colors.Transparent.ToAndroid());
        // Sets the number class as the raw input type, which selects the numeric soft keyboard.
        appCompatEditText.SetRawInputType(InputTypes.ClassNumber);

        return appCompatEditText;
    }
}
