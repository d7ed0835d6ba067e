/*
 * Hides the soft keyboard through an Android context stored statically by Init. HideKeyboard has
 * no effect until Init has been given an Activity, and its work is posted to the main thread.
 */
using Android.App;
using Android.Views.InputMethods;
using Android.Content;
using veldeRen.Services.Interfaces;
namespace veldeRen.Services;

[ExcludeFromCodeCoverage]
public class KeyboardBehaviorService : IKeyboardBehaviorService
{
    private static Context _androidContext;

    public static void Init(Context context)
    {
        _androidContext = context;
    }

    public void HideKeyboard()
    {
        MainThread.BeginInvokeOnMainThread(() =>
        {
            var inputMethodManager = _androidContext?.GetSystemService(Context.InputMethodService) as InputMethodManager;
            // Does nothing unless the stored context is an Activity and the input method service
            // was obtained. A null focus token is still passed on when no view has focus.
            if (inputMethodManager is not null &&
                _androidContext is Activity activity)
            {
                var token = activity.CurrentFocus?.WindowToken;
                inputMethodManager.HideSoftInputFromWindow(token, HideSoftInputFlags.None);
                
                // Clears focus from the window's view tree after the keyboard is hidden.
                activity.Window.DecorView.ClearFocus();
            }
        });
    }
}
