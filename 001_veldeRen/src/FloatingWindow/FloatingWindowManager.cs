/*
 * Owns one overlay window. It inflates the view, builds layout parameters for a wrap-content
 * application overlay, and wires a drag listener that reads and writes the parameters' X and Y.
 * Every move or resize goes through UpdateViewLayout. OpenWindow must come first, because the
 * window manager rejects updating or removing a view it has not added.
 */
using System.Diagnostics.CodeAnalysis;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using veldeRen.Application.Models;

namespace veldeRen.FloatingWindow;

[ExcludeFromCodeCoverage(Justification = "Not real unit testable")]
public sealed class FloatingWindowManager : IDisposable
{
    private readonly WindowManagerLayoutParams _layoutParams;
    private readonly FloatingWindowView _view;
    private readonly IWindowManager _windowManager;
    private readonly DraggableTouchListener _draggableTouchListener;

    public FloatingWindowManager()
    {
        _windowManager = Android.App.Application.Context.GetSystemService(Android.App.Application.WindowService).JavaCast<IWindowManager>()!;
        _layoutParams = CreateWindowParams();
        _view = new(UpdateLayout);

        _draggableTouchListener = new(_view.Window, 
            () => new(_layoutParams.X, _layoutParams.Y), 
            SetPosition);
    }

    public void OpenWindow()
    {
        _windowManager.AddView(_view.Window, _layoutParams);
    }

    public void CloseWindow()
    {
        _windowManager.RemoveView(_view.Window);
    }

    public void NotifyView(RideStatusDto rideStatusDto)
    {
        _view.NotifyView(rideStatusDto);
    }

    private WindowManagerLayoutParams CreateWindowParams()
    {
        // NotFocusable leaves keyboard and key input with the app below. NotTouchModal passes
        // touches outside the window to windows behind it. With Center gravity, X and Y are
        // offsets from the screen centre, so (0, 0) is centred.
        return new(
            WindowManagerLayoutParams.WrapContent,
            WindowManagerLayoutParams.WrapContent,
            WindowManagerTypes.ApplicationOverlay,
            WindowManagerFlags.NotFocusable |
            WindowManagerFlags.NotTouchModal |
            WindowManagerFlags.WatchOutsideTouch,
            Format.Translucent)
        {
            Gravity = GravityFlags.Center
        };
    }

    private void SetPosition(int x, int y)
    {
        _layoutParams.X = x;
        _layoutParams.Y = y;

        UpdateLayout();
    }

    private void UpdateLayout()
    {
        _windowManager.UpdateViewLayout(_view.Window, _layoutParams);
    }

    public void Dispose()
    {
        _draggableTouchListener.Dispose();
            
        _layoutParams.Dispose();
        _windowManager.Dispose();
    }
}
