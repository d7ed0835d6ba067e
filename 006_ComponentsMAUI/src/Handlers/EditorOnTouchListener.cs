/*
 * Touch listener that stops parent views from intercepting a gesture that starts on the editor, so
 * an enclosing scroll container does not take over the editor's scrolling. Interception is allowed
 * again on Up, and returning false leaves the event to the view's own handling.
 */
using Android.Content;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using AndroidX.AppCompat.App;
using Components.MAUI.Constants;
using Components.MAUI.Helpers;
using Microsoft.Maui;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;

namespace Components.MAUI.Handlers;

public class EditorOnTouchListener : Java.Lang.Object, global::Android.Views.View.IOnTouchListener
{
    public bool OnTouch(Android.Views.View? view, Android.Views.MotionEvent? e)
    {
        view?.Parent?.RequestDisallowInterceptTouchEvent(true);
        if (e?.ActionMasked == MotionEventActions.Up)
        {
            view?.Parent?.RequestDisallowInterceptTouchEvent(false);
        }
        return false;
    }
}
