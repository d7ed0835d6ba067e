/*
 * Reports raw touches on the Android MaterialButton to PrimaryButton as pressed, released or
 * cancelled, depending on whether each touch lies inside the button.
 */
using Android.Views;
using Google.Android.Material.Button;
using Microsoft.Maui.Handlers;
using Components.MAUI.Controls.Buttons;
using Components.MAUI.Helpers;
using View = Android.Views.View;
namespace Components.MAUI.Handlers;

public class PrimaryButtonHandler : ButtonHandler
{
    protected override void ConnectHandler(MaterialButton platformView)
    {
        base.ConnectHandler(platformView);
        platformView.Touch += OnTouch;
    }

    protected override void DisconnectHandler(MaterialButton platformView)
    {
        base.DisconnectHandler(platformView);
        platformView.Touch -= OnTouch;
    }

    private void OnTouch(object? sender, View.TouchEventArgs? args)
    {
        if (args?.Event is null)
        {
            return;
        }
        
        // Leaving Handled false lets the MaterialButton process the touch as usual, so its clicks
        // still fire alongside these callbacks.
        args.Handled = false;

        // Raw coordinates are relative to the screen; any event outside the view, including a move
        // that leaves it, reports OnCancelled, and other actions inside the view, such as moves,
        // report nothing.
        if (ViewPositioningHelper.IsPointInView(args.Event.RawX, args.Event.RawY, sender as View))
        {
            if (args.Event?.Action == MotionEventActions.Down)
            {
                (VirtualView as PrimaryButton)?.OnPressed();
            }
            else if (args.Event?.Action == MotionEventActions.Up)
            {
                (VirtualView as PrimaryButton)?.OnReleased();
            }
        }
        else
        {
            (VirtualView as PrimaryButton)?.OnCancelled();
        }
    }
}
