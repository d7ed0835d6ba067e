/*
 * Asks Android for the draw-over-other-apps permission and delivers the outcome asynchronously.
 * RequestOverlayPermissionAsync registers a receiver for the permission-result action, starts a
 * dedicated activity, and completes its task when the receiver fires. CheckOverlayPermission reads
 * the current state directly without prompting.
 */
using Android.Content;
using veldeRen.FloatingWindow;
using veldeRen.FloatingWindow.Permissions;
using veldeRen.Application.Contracts;
namespace veldeRen.Services;

[ExcludeFromCodeCoverage]
public sealed class FloatingWindowPermissionsService : IFloatingWindowPermissionsService, IDisposable
{
    private BroadcastReceiver _receiver;

    public void Dispose()
    {
        _receiver?.Dispose();
    }

    public Task<bool> RequestOverlayPermissionAsync()
    {
        TaskCompletionSource<bool> tcs = new();
        _receiver = new PermissionResultReceiver(
            (result) =>
            {
                // TrySetResult ignores any result after the first; the receiver then unregisters
                // itself so it stops listening.
                tcs.TrySetResult(result);
                if (_receiver != null)
                {
                    Android.App.Application.Context.UnregisterReceiver(_receiver);
                }
            });
        using IntentFilter filter = new(FloatingWindow.Constants.DrawOverlayPermission);
        Android.App.Application.Context.RegisterReceiver(_receiver, filter, ReceiverFlags.Exported);

        RequestOverlayPermission();

        // The task stays pending until the result broadcast arrives.
        return tcs.Task;
    }

    public bool CheckOverlayPermission()
    {
        return Android.Provider.Settings.CanDrawOverlays(Android.App.Application.Context);
    }

    private void RequestOverlayPermission()
    {
        Context context = Platform.CurrentActivity ?? Android.App.Application.Context;

        using Intent intent = new(context, typeof(DrawOverlayPermissionActivity));
        // NewTask is required by Android when the context is the application context rather than
        // an activity.
        intent.AddFlags(ActivityFlags.NewTask);
        context.StartActivity(intent);
    }
}
