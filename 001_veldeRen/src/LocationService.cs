/*
 * Runs an Android foreground service that listens for GPS fixes and stores each real one as the
 * app's last known location. OnCreate creates a notification channel and puts the service in the
 * foreground. OnStartCommand then checks fine-location permission and whether the GPS provider is
 * on, and either registers this object for updates or stops the service. Each fix passes a mock
 * check first: a mocked fix is reported as an integrity break, and any other fix is converted and
 * saved. When the gps provider is turned off, a follow-up fix decides whether to report a mocked
 * location or revoked access. App services are resolved from the Prism container when first needed
 * and then cached.
 */
using System.Diagnostics.CodeAnalysis;
using Android.App;
using Android.Locations;
using Android.OS;
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Helpers;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.Contracts.Providers;
using veldeRen.Domain.Enums;
using veldeRen.Resources.Localization;
using Prism.Ioc;
using static Android.App.Notification;

namespace veldeRen
{
    [ExcludeFromCodeCoverage]
    [Service(Name = "pl.dalraria.velderen.dev.LocationService", ForegroundServiceType = Android.Content.PM.ForegroundService.TypeSpecialUse)]
    public class LocationService : IntentService, ILocationListener
    {
        /// <summary>
        /// Passed to RequestLocationUpdates in milliseconds. Because the distance below is zero,
        /// only this time spacing limits how often updates arrive.
        /// </summary>
        private const long MinimumInterval = 1000; // 1000ms = 1 second
        private const float MinimumDistance = 0; // 0m

        /// <summary>
        /// Assigned in OnStartCommand or OnHandleIntent. OnDestroy uses it to unregister this
        /// listener, and Dispose releases it.
        /// </summary>
        private LocationManager _locationManager;
        private ISettings _settings;
        private IDateTimeService _dateTimeService;
        private ILastLocationProvider _lastLocationProvider;
        /// <summary>
        /// This field and the services next to it stay null until the first callback that needs
        /// them resolves them.
        /// </summary>
        private ILocationHelper _locationHelper;
        private IEnvironmentIntegrityService _environmentIntegrityService;
        private IGpsProvider _gpsProvider;
        private bool _disposed;
        /// <summary>
        /// Set while OnLocationChanged runs, so a fix that arrives during processing is dropped.
        /// Both exit paths clear it.
        /// </summary>
        private bool _locked;

        public override void OnCreate()
        {
            // The channel id is built from the package name, so the same id is used each time the
            // service is created.
            string channelId = PackageName + ".location";

            using (NotificationChannel channel = new(channelId, "Location", NotificationImportance.Max))
            {
                channel.Description = "Notification channel to listen on gps location changes";

                (GetSystemService(NotificationService) as NotificationManager).CreateNotificationChannel(channel);

                using (Builder builder = new Builder(this, channelId))
                using (Android.App.Notification notification = builder
                .SetContentTitle(Localization.VeldeRenPL)
                .SetContentText(Localization.ListenOnGpsLocationInBackgroundStarted)
                .SetSmallIcon(Resource.Drawable.ic_launcher)
                .SetBadgeIconType(NotificationBadgeIconType.Small)
                .SetCategory(CategoryService)
                .Build())
                {
                    // The foreground-type overload of StartForeground exists only from API 29.
                    // Older systems take the two-argument form.
                    if ((int)Build.VERSION.SdkInt >= 29)
                    {
                        // Both branches use notification id 1, so a restart replaces the same
                        // notification.
                        StartForeground(1, notification, Android.Content.PM.ForegroundService.TypeSpecialUse);
                    }
                    else
                    {
                        StartForeground(1, notification);
                    }

                    base.OnCreate();
                }
            }
        }

        public override StartCommandResult OnStartCommand(Android.Content.Intent intent, StartCommandFlags flags, int startId)
        {
            // If permission is missing, no updates are requested and the service stops itself.
            if (AndroidX.Core.Content.ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.AccessFineLocation) == Android.Content.PM.Permission.Granted)
            {
                _locationManager = (LocationManager)GetSystemService(LocationService);

                // A null manager or a disabled GPS provider also stops the service instead of
                // registering.
                if (_locationManager is not null && _locationManager.IsProviderEnabled(LocationManager.GpsProvider))
                {
                    _locationManager.RequestLocationUpdates(LocationManager.GpsProvider, MinimumInterval, MinimumDistance, this);
                }
                else
                {
                    StopSelf();
                }
            }
            else
            {
                StopSelf();
            }

            // Sticky is returned even after StopSelf, which lets the system recreate the service
            // if it kills it.
            return StartCommandResult.Sticky;
        }

        [Obsolete("deprecated")]
        public override IBinder OnBind(Android.Content.Intent? intent) => null;

        protected override void OnHandleIntent(Android.Content.Intent? intent)
        {
            // Unlike OnStartCommand, this path registers for GPS updates directly, with no
            // permission or provider checks.
            _locationManager = (LocationManager)GetSystemService(LocationService);
            _locationManager.RequestLocationUpdates(LocationManager.GpsProvider, MinimumInterval, MinimumDistance, this);
        }

        public override void OnDestroy()
        {
            // If _locationManager was never assigned, or RemoveUpdates throws, the exception is
            // swallowed here.
            try
            {
                base.OnDestroy();
                _locationManager.RemoveUpdates(this);
            }
            catch (System.Exception)
            {
            }
        }

        public void OnLocationChanged([NotNull] Android.Locations.Location location)
        {
            if (_locked)
            {
                return;
            }

            _locked = true;

            // API 31 and later expose Location.Mock. Earlier versions use IsFromMockProvider. The
            // integrity handler is not awaited, so the lock is released at once.
            if (OperatingSystem.IsAndroidVersionAtLeast(31) ? location.Mock : location.IsFromMockProvider)
            {
                Prism.Ioc.ContainerLocator.Current.Resolve<IEnvironmentIntegrityService>()
                    .HandleEnvironmentIntegrityBreakAsync(EnvironmentIntegrityBreakType.MockedLocationApp);
                _locked = false;
                return;
            }

            _settings ??= Prism.Ioc.ContainerLocator.Current.Resolve<ISettings>();
            _dateTimeService ??= Prism.Ioc.ContainerLocator.Current.Resolve<IDateTimeService>();
            _lastLocationProvider ??= Prism.Ioc.ContainerLocator.Current.Resolve<ILastLocationProvider>();
            _locationHelper ??= Prism.Ioc.ContainerLocator.Current.Resolve<ILocationHelper>();

            // Records when the app received the fix, using the date service rather than the fix's
            // own time.
            _settings.LastLocationSetDateTime = _dateTimeService.Now;

            // Location.Time counts milliseconds since the Unix epoch and becomes a UTC
            // DateTimeOffset. The fourth argument is always false here.
            var velderenLocation = _locationHelper.CreateLocation(
                DateTimeOffset.FromUnixTimeMilliseconds(location.Time),
                location.Latitude,
                location.Longitude,
                false,
                location.Speed,
                location.Altitude,
                location.Accuracy,
                location.Bearing);

            // Each accepted fix replaces the previously stored location.
            _lastLocationProvider.SetLastKnownLocation(velderenLocation);

            _locked = false;
        }

        public async void OnProviderDisabled(string provider)
        {
            // Only the provider named "gps" is handled. Other provider names are ignored.
            if (provider == "gps")
            {
                _gpsProvider ??= Prism.Ioc.ContainerLocator.Current.Resolve<IGpsProvider>();
                // A current fix is requested after GPS was disabled. A non-null mocked result is
                // reported as a mocked-location app, and any other result, including null, as
                // revoked access.
                var location = await _gpsProvider.RequestCurrentLocationAsync();

                _environmentIntegrityService ??= Prism.Ioc.ContainerLocator.Current.Resolve<IEnvironmentIntegrityService>();

                if (location is not null && location.IsFromMockProvider)
                {
                    await _environmentIntegrityService.HandleEnvironmentIntegrityBreakAsync(EnvironmentIntegrityBreakType.MockedLocationApp);
                }
                else
                {
                    await _environmentIntegrityService.HandleEnvironmentIntegrityBreakAsync(EnvironmentIntegrityBreakType.LocationAccessHasBeenRevoked);
                }
            }
        }

        public void OnProviderEnabled(string provider)
        {
            //Not needed
        }

        public void OnStatusChanged(string? provider, Availability status, Bundle? extras)
        {
            //Not needed
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The _disposed flag means a second call does nothing, so the manager is disposed at
            // most once.
            if (_disposed)
            {
                return;
            }

            // When called from a finalizer path (disposing false), managed objects are left
            // untouched.
            if (disposing)
            {
                _locationManager?.Dispose();
            }

            _disposed = true;
        }
    }
}
