/*
 * Passes the overlay-permission result from a DrawOverlayPermission broadcast to the callback.
 * Other actions are ignored, and a missing extra counts as not granted.
 */
using System.Diagnostics.CodeAnalysis;
using Android.Content;

namespace veldeRen.FloatingWindow.Permissions;

[ExcludeFromCodeCoverage]
public class PermissionResultReceiver(Action<bool> callback) : BroadcastReceiver
{
    public override void OnReceive(Context? context, Intent? intent)
    {
        if (intent == null)
        {
            return;
        }

        if (intent.Action != Constants.DrawOverlayPermission)
        {
            return;
        }

        var isGranted = intent.GetBooleanExtra(Constants.PermissionGranted, false);

        callback?.Invoke(isGranted);
    }
}
