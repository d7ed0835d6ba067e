/*
 * Pushes ride status to the floating window as an Android broadcast. The RideStatusDto is
 * serialized to JSON and stored in an extra keyed by the same constant as the intent action, so a
 * receiver for RideMonitorEvent reads it under that key.
 */
using Android.Content;
using Newtonsoft.Json;
using veldeRen.FloatingWindow;
using veldeRen.Application.Contracts;
using veldeRen.Application.Models;
namespace veldeRen.Services;

[ExcludeFromCodeCoverage]
public class FloatingWindowNotificationService : IFloatingWindowNotificationService
{
    public void NotifyFloatingWindow(RideStatusDto rideStatusDto)
    {
        using var intent = new Intent(FloatingWindow.Constants.RideMonitorEvent);
        intent.PutExtra(FloatingWindow.Constants.RideMonitorEvent, JsonConvert.SerializeObject(rideStatusDto));
        Android.App.Application.Context.SendBroadcast(intent);
    }
}
