using Android.Views;
using Android.Widget;

namespace Components.MAUI.Others;

/// <summary>
/// Focus handling of a picker's edit text, as MAUI's own (internal) PickerManager does it: the picker takes
/// focus on touch instead of being typed into, and gives it up when disposed.
/// </summary>
internal static class PickerManager
{
    public static void Init(EditText picker)
    {
        picker.Focusable = true;
        picker.FocusableInTouchMode = false;
        picker.Clickable = false;
    }

    public static void OnTouchEvent(EditText sender, MotionEvent? e)
    {
        if (e?.Action == MotionEventActions.Up && !sender.IsFocused)
        {
            sender.RequestFocus();
        }
    }

    public static void Dispose(EditText picker) => picker.ClearFocus();
}
