/*
 * Android effect that turns raw touches on a control's native container into pan callbacks on the
 * ControlTouchEffect attached to the same MAUI view. Attaching installs a listener, and detaching
 * disposes and removes it.
 */
using Android.Views;
using Microsoft.Maui.Controls.Platform;
using static Android.Views.View;
using Object = Java.Lang.Object;

namespace Components.MAUI.Effects;

internal sealed class TouchPlatformEffect : PlatformEffect, IDisposable
{
    private OnTouchListener? _onTouchListener;

    protected override void OnAttached()
    {
        if (Container is not null && Element is Microsoft.Maui.Controls.View view)
        {
            _onTouchListener = new OnTouchListener(view);
            Container.SetOnTouchListener(_onTouchListener);
        }
    }

    protected override void OnDetached()
    {
        _onTouchListener.Dispose();
        Container?.SetOnTouchListener(null);
    }

    public void Dispose() => _onTouchListener.Dispose();
}

internal sealed class OnTouchListener : Object, IOnTouchListener
{
    private readonly ControlTouchEffect? _effect;

    /// <summary>
    /// The effect is looked up once, here; with none attached, touches are still consumed but
    /// reported nowhere.
    /// </summary>
    public OnTouchListener(Microsoft.Maui.Controls.View view) => _effect = (ControlTouchEffect?)view.Effects.FirstOrDefault(static e => e is ControlTouchEffect);

    public bool OnTouch(Android.Views.View? v, MotionEvent? e)
    {
        if (e is not null)
        {
            _effect?.OnPanUpdated?.Invoke(this, new PanUpdatedEventArgs(GetGestureStatus(e.Action), default, e.GetX(), e.GetY()));
        }

        // Returning true consumes each event, so the container keeps receiving the later Move and
        // Up events of a gesture.
        return true;
    }

    /// <summary>
    /// Any action other than Down, Up and Move, such as Cancel, reports Canceled.
    /// </summary>
    private GestureStatus GetGestureStatus(MotionEventActions action) => action switch
    {
        MotionEventActions.Down => GestureStatus.Started,
        MotionEventActions.Up => GestureStatus.Completed,
        MotionEventActions.Move => GestureStatus.Running,
        _ => GestureStatus.Canceled
    };
}
