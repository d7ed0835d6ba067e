/*
 * Extends the toolkit's Android popup with a show listener that calls OnDisplayed when the dialog
 * appears. OnDisplayed forwards the call to the virtual view only when that view is an
 * ExtendedPopup. Each popup creates its own listener and disposes it with itself.
 */
using Android.Content;
using Android.Runtime;
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Core.Views;
using Microsoft.Maui;

namespace Components.MAUI.Controls;
public sealed class ExtendedMauiPopup : MauiPopup
{
    private readonly DialogOnShowListener _dialogOnShowListener;
    public ExtendedMauiPopup(Context context, IMauiContext mauiContext) : base(context, mauiContext)
    {
        _dialogOnShowListener = new DialogOnShowListener();
        SetOnShowListener(_dialogOnShowListener);
    }

    public void OnDisplayed()
    {
        if (VirtualView is ExtendedPopup extendedPopup)
        {
            extendedPopup.OnDisplayed();
        }
    }

    protected override void Dispose(bool disposing)
    {
        // The listener is disposed before the base runs, so the Java-side object is released
        // together with the popup.
        _dialogOnShowListener.Dispose();
        base.Dispose(disposing);
    }
}
public class DialogOnShowListener : Java.Lang.Object, Android.Content.IDialogInterfaceOnShowListener
{
    public void OnShow(IDialogInterface? dialog)
    {
        // The dialog passed in is the popup the listener was registered on in the constructor.
        if (dialog is ExtendedMauiPopup popup)
        {
            popup.OnDisplayed();
        }
    }
}
