namespace Components.MAUI.Platforms.Android.Extensions
{
    using global::Android.Content;
    using global::Android.Views.InputMethods;
    using global::Android.Widget;

    public static class AndroidViewExtensions
    {
        /// <summary>Device-independent pixels (dp) to the device's pixels: 16 dp at density 2.75 is 44 px.</summary>
        public static int ToDensityIndependentPixel(this int value)
        {
            var density = global::Android.App.Application.Context.Resources?.DisplayMetrics?.Density ?? 1f;
            return (int)System.Math.Round(value * density);
        }

        /// <summary>Hides the keyboard and takes the focus off the edit text.</summary>
        public static void Unfocus(this EditText editText, Context? context)
        {
            (context?.GetSystemService(Context.InputMethodService) as InputMethodManager)
                ?.HideSoftInputFromWindow(editText.WindowToken, HideSoftInputFlags.None);
            editText.ClearFocus();
        }
    }
}
