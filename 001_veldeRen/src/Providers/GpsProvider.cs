/*
 * Obtains a single best-accuracy location fix, gated by location permission, and decides whether
 * GPS is usable. RequestCurrentLocationAsync converts the MAUI fix through the location helper and
 * stores genuine fixes as the last known location; mocked fixes are returned but not stored.
 * CheckIfGpsIsAvailable combines the permission result, the Android GPS provider state and a fresh
 * fix, and keeps that fix in the VeldeRenLocation property.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Helpers;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.Contracts.Providers;
using veldeRen.Domain.Models.Location;
using GeoLocation = Microsoft.Maui.Devices.Sensors.Location;

namespace veldeRen.Providers;

[ExcludeFromCodeCoverage]
public class GpsProvider : IGpsProvider
{
    private ILocalizationPermissionsService _localizationPermissionsService;
    private ILocationHelper _locationHelper;
    private ILastLocationProvider _lastLocationProvider;
    private ILoggingService _loggingService;

    public GpsProvider(
        ILocalizationPermissionsService localizationPermissionsService,
        global::veldeRen.Application.Contracts.Helpers.ILocationHelper locationHelper,
        global::veldeRen.Application.Contracts.Providers.ILastLocationProvider lastLocationProvider,
        global::veldeRen.Application.Contracts.Infrastructure.ILoggingService loggingService
    )
    {
        _localizationPermissionsService = localizationPermissionsService;
        _locationHelper = locationHelper;
        _lastLocationProvider = lastLocationProvider;
        _loggingService = loggingService;
    }

    /// <summary>
    /// Overwritten by each CheckIfGpsIsAvailable call that reaches the location request, including
    /// with null when no fix arrives.
    /// </summary>
    public VeldeRenLocation VeldeRenLocation { get; private set; }

    public async Task<VeldeRenLocation> RequestCurrentLocationAsync()
    {
        // Passing false checks the permission without prompting; if it is not granted, no fix is
        // attempted and null is returned.
        if (!await _localizationPermissionsService.IsGrantedAsync(false))
        {
            return null;
        }

        // Best accuracy with a five-second timeout limits how long callers wait for a fix.
        var request = new GeolocationRequest(GeolocationAccuracy.Best, TimeSpan.FromSeconds(5));

        GeoLocation geoLocation;
        try
        {
            // Only the two feature exceptions are caught here; any other exception from the
            // request propagates to the caller.
            geoLocation = await Geolocation.Default.GetLocationAsync(request);
        }
        catch (FeatureNotSupportedException ex)
        {
            await _loggingService.LogErrorAsync(ex);
            return null;
        }
        catch (FeatureNotEnabledException)
        {
            // Location services switched off gives null without logging, unlike the unsupported
            // case above.
            return null;
        }

        if (geoLocation == null)
        {
            await _loggingService.LogInformationAsync(
                "Despite location permissions, device didn't share location.");
            return null;
        }

        // The final null fills the helper's last parameter, and the fix's mock flag is carried
        // into the result.
        VeldeRenLocation veldeRenLocation = _locationHelper
            .CreateLocation(
                geoLocation.Timestamp,
                geoLocation.Latitude,
                geoLocation.Longitude,
                geoLocation.IsFromMockProvider,
                geoLocation.Speed,
                geoLocation.Altitude,
                geoLocation.Accuracy,
                null
            );

        // Mocked fixes are handed back but never saved as the last known location, so they cannot
        // replace a genuine stored position.
        if (IsMockedLocation(geoLocation))
        {
            return veldeRenLocation;
        }

        _lastLocationProvider.SetLastKnownLocation(veldeRenLocation);
        return veldeRenLocation;
    }

    /// <summary>
    /// Also refreshes VeldeRenLocation as a side effect, so calling this triggers a location request.
    /// </summary>
    public async Task<bool> CheckIfGpsIsAvailable(bool requestIfNotAvailable = true)
    {
        // With requestIfNotAvailable true the service may prompt the user, and this result becomes
        // the return value at the end.
        var isLocalizationPermissionGranted = await _localizationPermissionsService.IsGrantedAsync(requestIfNotAvailable);
        var isGpsModuleProbablyDisabled = false;

        // Only an ungranted permission with prompting disabled exits here. With prompting allowed,
        // an ungranted permission still leads to the fix request, which returns null and so false.
        if (!isLocalizationPermissionGranted && !requestIfNotAvailable)
        {
            return false;
        }

        try
        {
            // A disabled GPS module alone doesn't fail the check; it is remembered and weighed
            // against the fix's mock flag below.
            if (!IsGpsModuleEnabled())
            {
                isGpsModuleProbablyDisabled = true;
            }

            VeldeRenLocation = await RequestCurrentLocationAsync();

            if (VeldeRenLocation == null)
            {
                return false;
            }

            // Example: module off with a real fix gives false; module off with a mock fix passes
            // through to the permission result. & evaluates both sides but gives the same result
            // as &&.
            if (!VeldeRenLocation.IsFromMockProvider & isGpsModuleProbablyDisabled)
            {
                return false;
            }

            return isLocalizationPermissionGranted;
        }
        catch (Exception)
        {
            // Any other failure, including exceptions propagated from the location request,
            // reports GPS as unavailable.
            return false;
        }
    }

    private static bool IsGpsModuleEnabled()
    {
        var locationManager = (global::Android.Locations.LocationManager)
            global::Android.App.Application.Context.GetSystemService(global::Android.Content.Context
                .LocationService);

        // Below Android 9 (API 28) only the gps provider is checked; from 9 on, the device-wide
        // location switch must also be on.
        if (global::Android.OS.Build.VERSION.SdkInt < global::Android.OS.BuildVersionCodes.P)
        {
            return locationManager!.IsProviderEnabled("gps");
        }

        return locationManager!.IsLocationEnabled && locationManager!.IsProviderEnabled("gps");
    }


    private bool IsMockedLocation(GeoLocation location)
    {
        // With a debugger attached every fix counts as genuine, so mocked fixes are stored as the
        // last known location while debugging.
        if (System.Diagnostics.Debugger.IsAttached)
        {
            return false;
        }

        return location != null && location.IsFromMockProvider;
    }
}
