/*
 * Customizes the Android editor handler so each native AppCompatEditText it creates gets a
 * transparent background tint, a custom touch listener and an editor-action handler. When the
 * keyboard reports Done or Next, the handler calls OnCompleted on a BorderLessRichText view, hides
 * the keyboard and marks the action handled. DisconnectHandler detaches the action handler, and
 * Dispose releases the listener and native view.
 */
using Android.Content.Res;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Components.MAUI.Controls.Entries;
using Components.MAUI.Helpers;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using Microsoft.Maui.Graphics;
using Color = Microsoft.Maui.Graphics.Color;
using Microsoft.Maui.Handlers;
using Controls = Microsoft.Maui.Controls;

namespace Components.MAUI.Handlers;

using Android.OS;
using Android.Views.InputMethods;
using Microsoft.Extensions.Logging;
using Java.Lang;
using View = Android.Views.View;

public class FixedEditorHandler : EditorHandler, IDisposable
{
    private EditorOnTouchListener? _editorOnTouchListener;
    private AppCompatEditText? _editorPlatformView;
    private bool _disposed;

    protected override AppCompatEditText? CreatePlatformView()
    {
        _editorPlatformView = base.CreatePlatformView();
        // The tint is set to a single transparent colour for every state, which hides the
        // platform's tinted background.
        _editorPlatformView!.BackgroundTintList = ColorStateList.ValueOf(Colors.Transparent.ToAndroid());
        _editorOnTouchListener = new EditorOnTouchListener();
        _editorPlatformView.SetOnTouchListener(_editorOnTouchListener);
        _editorPlatformView.EditorAction += OnEditorAction;
        
        return _editorPlatformView;
    }

    private void OnEditorAction(object? sender, TextView.EditorActionEventArgs e)
    {
        // Any other IME action returns without setting Handled, so the platform's default
        // behaviour still runs.
        if (e.ActionId is not (ImeAction.Done or ImeAction.Next))
        {
            return;
        }
        
        (VirtualView as BorderLessRichText)?.OnCompleted();
        KeyboardHelper.HideKeyboard(VirtualView as BorderLessRichText);
        e.Handled = true;
    }

    public void Dispose()
    {
        Dispose(disposing: true);
        System.GC.SuppressFinalize(this);
    }

    protected override void DisconnectHandler(AppCompatEditText platformView)
    {
        // Unsubscribing stops the native view from calling this handler after disconnect.
        _editorPlatformView!.EditorAction -= OnEditorAction;
        base.DisconnectHandler(platformView);
    }
    
    protected virtual void Dispose(bool disposing)
    {
        // This guard makes repeated Dispose calls do nothing.
        if (_disposed)
        {
            return;
        }
        
        if (disposing)
        {
            _editorOnTouchListener?.Dispose();
            _editorPlatformView?.Dispose();
        }
        
        _disposed = true;
    }
}
