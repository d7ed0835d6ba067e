/*
 * Clears both focusable flags on each RecyclerView child as it attaches to the window. Detaching
 * does nothing, so the flags stay cleared.
 */
using System.Diagnostics.CodeAnalysis;
using Android.Runtime;
using Android.Views;
using AndroidX.RecyclerView.Widget;

using Object = Java.Lang.Object;
using View = Android.Views.View;

namespace Components.MAUI.Handlers;

public class CustomChildAttachStateChangeListener : Object, RecyclerView.IOnChildAttachStateChangeListener
{
    public void OnChildViewAttachedToWindow([NotNull] View view)
    {
        view.Focusable = false;
        view.FocusableInTouchMode = false;
    }

    public void OnChildViewDetachedFromWindow(View? view)
    {
    }
}
