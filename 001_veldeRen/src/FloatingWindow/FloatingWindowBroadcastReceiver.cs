/*
 * Forwards ride-status broadcasts to the floating window. The RideMonitorEvent JSON extra is
 * deserialized into a RideStatusDto and handed to the service. Missing, empty or
 * null-deserializing payloads are dropped.
 */
using System.Diagnostics.CodeAnalysis;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Newtonsoft.Json;
using veldeRen.Application.Models;

namespace veldeRen.FloatingWindow;

[ExcludeFromCodeCoverage]
public class FloatingWindowBroadcastReceiver : BroadcastReceiver
{
    public override void OnReceive(Context? context, Intent? intent)
    {
        if (intent == null || intent.Action != Constants.RideMonitorEvent)
        {
            return;
        }

        // The cast yields the service only when the service registered this receiver. Otherwise it
        // is null, and the update is skipped.
        var floatingWindowForegroundService = context as FloatingWindowForegroundService;

        var rideStatusJson = intent.GetStringExtra(Constants.RideMonitorEvent);
        if (string.IsNullOrEmpty(rideStatusJson))
        {
            return;
        }

        var rideStatus = JsonConvert.DeserializeObject<RideStatusDto>(rideStatusJson);
        if (rideStatus == null)
        {
            return;
        }

        floatingWindowForegroundService?.NotifyView(rideStatus);
    }
}
