using Android.Views;

namespace Components.MAUI.Handlers;

/// <summary>
///     Internal because this isn't used outside of the library (yet). It listens for gestures on the Android
///     platform
/// </summary>
internal sealed class AndroidContextGestureListener : GestureDetector.SimpleOnGestureListener
{
    /// <summary>
    ///     Internal for now, but can be made public if used outside of this context
    /// </summary>
    internal event Action? Fling;

    /// <summary>
    /// Raises Fling on any fling, whatever its direction or speed, and then returns the base
    /// result, so whether the event is consumed is unchanged.
    /// </summary>
    public override bool OnFling(MotionEvent? e1, MotionEvent? e2, float velocityX, float velocityY)
    {
        Fling?.Invoke();

        return base.OnFling(e1, e2, velocityX, velocityY);
    }
}
