/*
 * Starts and stops the Android foreground service that shows the floating ride window. Both
 * methods act only when overlay permission is granted and the ride service has a ride
 * configuration type. StartService also requires the window to be hidden, and StopService requires
 * it to be shown, so repeated calls in the same state do nothing. The ride service comes from the
 * container on each access.
 */
using Android.Content;
using Newtonsoft.Json;
using veldeRen.FloatingWindow;
using veldeRen.Application.Models;
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.Contracts.Providers;
namespace veldeRen.Services;

[ExcludeFromCodeCoverage]
public class FloatingWindowService : IFloatingWindowService
{
    /// <summary>
    /// Each read resolves the service at once and wraps that instance in a new Lazy, so Value
    /// simply returns it.
    /// </summary>
    private Lazy<IRideService> _rideService
    {
        get { return new Lazy<IRideService>(_iocContainerProvider.Resolve<IRideService>()); }
    }

    private IIocContainerProvider _iocContainerProvider;

    public FloatingWindowService(IIocContainerProvider iocContainerProvider)
    {
        _iocContainerProvider = iocContainerProvider;
    }

    public void StartService()
    {
        if (!FloatingWindowForegroundService.IsShown && Android.Provider.Settings.CanDrawOverlays(Android.App.Application.Context))
        {
            if (_rideService.Value.RideConfigurationType != null)
            {
                // The window starts from the ride monitor's current battery, location-collection
                // and location-send states. They are sent as JSON under the same key that later
                // broadcast updates use.
                var rideStatus = new RideStatusDto
                {
                    BatteryState = _rideService.Value!.RideMonitorService.BatteryState,
                    LocalizationCollectionState = _rideService.Value.RideMonitorService.LocalizationCollectionState,
                    LocalizationDataSendState = _rideService.Value.RideMonitorService.LocalizationDataSendState
                };

                using var intent = new Intent(Android.App.Application.Context, typeof(FloatingWindowForegroundService));
                intent.PutExtra(FloatingWindow.Constants.RideMonitorEvent, JsonConvert.SerializeObject(rideStatus));
                Android.App.Application.Context.StartService(intent);
            }
        }
    }

    public void StopService()
    {
        if (FloatingWindowForegroundService.IsShown && Android.Provider.Settings.CanDrawOverlays(Android.App.Application.Context))
        {
            if (_rideService.Value.RideConfigurationType != null)
            {
                using var intent = new Intent(Android.App.Application.Context, typeof(FloatingWindowForegroundService));
                Android.App.Application.Context.StopService(intent);
            }
        }
    }
}
