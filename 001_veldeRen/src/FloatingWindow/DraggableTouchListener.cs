/*
 * Turns raw touch events on a view into a drag, a click or a long click. A drag starts only once
 * the pointer has travelled beyond the system touch slop. After that, each move reports the
 * touch-down window position plus the pointer offset to the position callback. A long-press timer
 * fires a long click if the pointer has not dragged. Release without a drag or long click performs
 * a normal click.
 */
using View = Android.Views.View;
using Point = Android.Graphics.Point;
using System.Diagnostics.CodeAnalysis;
using Android.App;
using Android.Graphics;
using Android.Views;
using Java.Lang;
using Exception = System.Exception;
using Math = Java.Lang.Math;
using Timer = System.Timers.Timer;

namespace veldeRen.FloatingWindow;

[ExcludeFromCodeCoverage(Justification = "Not real unit testable")]
[SuppressMessage("Usage", "CA1806", Justification = "Reference is received in the arguments")]
public sealed class DraggableTouchListener : Java.Lang.Object, View.IOnTouchListener
{
    private readonly Func<Point> _initialPosition;
    private readonly int _longClickInterval;
    private readonly Action<int, int> _positionListener;
    private readonly int _touchSlop;
    private readonly View _view;
    private int _initialX;
    private int _initialY;
    private bool _longClickPerformed;
    private bool _moving;
    private int _pointerStartX;
    private int _pointerStartY;
    private Timer? _timer;

    public DraggableTouchListener(View view, Func<Point> initialPosition, Action<int, int> positionListener)
    {
        _view = view;
        _initialPosition = initialPosition;
        _positionListener = positionListener;
            
        _touchSlop = ViewConfiguration.Get(global::Android.App.Application.Context)!.ScaledTouchSlop;
        _longClickInterval = ViewConfiguration.LongPressTimeout;

        // The listener attaches itself here, so constructing it is enough to wire up the view.
        _view.SetOnTouchListener(this);
    }

    public bool OnTouch(View? v, MotionEvent? e)
    {
        if (v == null || e == null)
        {
            return false;
        }
            
        switch (e.Action)
        {
            case MotionEventActions.Down:
                // Raw coordinates are screen-based, so the offsets stay correct while the window
                // moves under the finger.
                _pointerStartX = (int)e.RawX;
                _pointerStartY = (int)e.RawY;

                // The window position is sampled once per touch. Moves are applied relative to
                // this sample, not accumulated.
                var initialPosPoint = _initialPosition();
                _initialX = initialPosPoint.X;
                _initialY = initialPosPoint.Y;
                    
                _moving = false;
                _longClickPerformed = false;
                    
                ScheduleLongClickTimer();
                break;
            case MotionEventActions.Move:
                if (!_longClickPerformed)
                {
                    var dx = e.RawX - _pointerStartX;
                    var dy = e.RawY - _pointerStartY;

                    // Jitter within the slop is ignored until a drag starts; after that, every
                    // move is applied. Example with a slop of 8: dx 3, dy 4 gives a distance of 5,
                    // so nothing happens. dx 6, dy 8 gives 10, so the drag starts.
                    if (!_moving && Math.Sqrt(dx * dx + dy * dy) <= _touchSlop)
                    {
                        break;
                    }

                    CancelLongClickTimer();

                    _positionListener(_initialX + (int)dx, _initialY + (int)dy);

                    _moving = true;
                }
                break;
            case MotionEventActions.Up:
                CancelLongClickTimer();
                    
                if (!_moving && !_longClickPerformed)
                {
                    _view.PerformClick();
                }
                break;
        }

        return true;
    }

    private void ScheduleLongClickTimer()
    {
        // A timer that is already running is kept, so a repeated Down does not start a second one.
        if (_timer != null)
        {
            return;
        }
            
        _timer = new(_longClickInterval);
            
        _timer.Elapsed += (_, _) =>
        {
            // Elapsed runs on a thread-pool thread, so the long click is posted to the view's UI
            // thread.
            if (!_moving && !_longClickPerformed)
            {
                _view.Post(() =>
                {
                    _view.PerformLongClick();
                });

                _longClickPerformed = true;
            }
                
            CancelLongClickTimer();
        };

        _timer.Start();
    }
        
    private void CancelLongClickTimer()
    {
        _timer?.Stop();
        _timer?.Dispose();
        _timer = null;
    }

    public new void Dispose()
    {
        _timer?.Dispose();
        base.Dispose();
    }
}
