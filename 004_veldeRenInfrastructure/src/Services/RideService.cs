/*
 * Runs the lifecycle of a ride, which can be tolled, sent or mixed: starting it, restoring it
 * after the app resumes, and finishing it normally, partially or for an integrity reason. Each
 * public entry point reloads the stored ride configuration into _rideConfiguration, then
 * configures the event store and job groups from a backend status result, starts location
 * listening, the ride timer and monitoring. Finishing runs in reverse: it stops monitoring and
 * event-creating jobs, writes end events for each active ride kind, stops the data-send jobs and
 * flushes pending localization data, then clears timer, location and type state. The in-progress
 * flags and RideConfigurationType raise PropertyChanged through SetField, and several steps read
 * them, so the order in which they are set matters.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.CompilerServices;
using AutoMapper;
using veldeRen.Application;
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Contexts;
using veldeRen.Application.Contracts.Helpers;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.Contracts.Providers;
using veldeRen.Application.Contracts.Wrappers;
using veldeRen.Application.EventArgs;
using veldeRen.Application.Helpers;
using veldeRen.Domain.Enums;
using veldeRen.Domain.Models.Backend.Status;
using veldeRen.Domain.Models.Common;
using veldeRen.Domain.Models.Location;
using veldeRen.Domain.Models.RideConfiguration;
using veldeRen.Domain.Options;
using Quartz;
using VehicleAvailabilityStatus = veldeRen.Domain.Enums.VehicleAvailabilityStatus;
using Vehicle = veldeRen.Domain.Models.Backend.Status.Vehicle;

namespace veldeRen.Infrastructure.Services
{
    /// <summary>
    /// Manages all ride and vehicle services
    /// </summary>
    public class RideService : IRideService, INotifyPropertyChanged
    {
        #region [ private providers ]

        private readonly ISettings _settings;
        private readonly IBackendCommunicationHelper _backendCommunicationHelper;
        private readonly IStatusProvider _statusProvider;
        private readonly IEventStoreService _eventStoreService;
        private readonly IJobsService _jobsService;
        private readonly IVehicleActivationService _vehicleActivationService;
        private readonly IRideEventsService _rideEventsService;
        private readonly IGpsProvider _gpsProvider;
        private readonly ILocationListenerService _locationListenerService;
        private readonly IRideConfigurationService _rideConfigurationService;
        private readonly ITimerService _timerService;
        private readonly IRideMonitorService _rideMonitorService;
        private readonly IDateTimeService _dateTimeService;
        private readonly ILocalizationDataSendService _localizationDataSendService;
        private readonly ILastLocationProvider _lastLocationProvider;
        private readonly IMapper _mapper;
        private readonly IRecentVehicleProvider _recentVehicleProvider;
        private readonly IVehicleVerificationService _vehicleVerificationService;
        private readonly ILoggingService _loggingService;
        private readonly ILoadingPopupService _loadingPopupService;
        private readonly IRidePopupsService _ridePopupsService;
        private readonly IExecutionWrapper _executionWrapper;
        private readonly IApplicationContext _applicationContext;
        private readonly IDeviceInfoProvider _deviceInfoProvider;
        private readonly IBatteryProvider _batteryProvider;
        private readonly IRideNotificationsService _rideNotificationsService;
        private readonly IRideAvailabilityService _rideAvailabilityService;
        private readonly IRemoteSettingsService _remoteSettingsService;

        #endregion

        #region [ private properties ]

        /// <summary>
        /// Backs RideConfigurationType. Null means no ride type is active: FinishRideAsync clears
        /// it, a failed vehicle verification clears it, and StartRideAsync treats null after
        /// preparation as a failed start.
        /// </summary>
        private RideConfigurationType? _rideConfigurationType;
        /// <summary>
        /// Backing fields for the two in-progress flags. FinishTolledRide and FinishSentRide write
        /// these fields directly, so those writes raise no PropertyChanged.
        /// </summary>
        private bool _tolledRideInProgress;
        private bool _sentRideInProgress;
        /// <summary>
        /// Created once by StartMonitoring and reused on later calls; it is invoked only when the
        /// battery saver is reported as enabled.
        /// </summary>
        private EventHandler _batterySaverEnabledEventHandler;

        #endregion

        #region [ private fields ]

        /// <summary>
        /// Cached copy of the ride configuration. Public entry points refresh it from the
        /// configuration service, so between calls it can differ from the stored one.
        /// </summary>
        private RideConfiguration _rideConfiguration;

        /// <summary>
        /// A sent item counts as chosen when its SentStatus equals this value. GetChosenSentRides
        /// filters on it when creating start and stop events.
        /// </summary>
        private const int SentChosenId = 1;

        /// <summary>
        /// Re-entry guard for FinishRideForSecurityReasonAsync. It is set before the finishing work
        /// starts and cleared after the termination notifications.
        /// </summary>
        private bool _rideFinishingInProgress;

        #endregion

        #region [ constructor ]

        /// <summary>
        /// Only stores the injected services. No ride state is loaded until RestoreRideAsync or
        /// StartRideAsync runs.
        /// </summary>
        public RideService(ISettings settings, IBackendCommunicationHelper backendCommunicationHelper, IStatusProvider statusProvider, IEventStoreService eventStoreService, IJobsService jobsService, IVehicleActivationService vehicleActivationService, IRideEventsService rideEventsService, IGpsProvider gpsProvider, ILocationListenerService locationListenerService, IRideConfigurationService rideConfigurationService, ITimerService timerService, IRideMonitorService rideMonitorService, IDateTimeService dateTimeService, ILocalizationDataSendService localizationDataSendService, ILastLocationProvider lastLocationProvider, IMapper mapper, IRecentVehicleProvider recentVehicleProvider, IVehicleVerificationService vehicleVerificationService, ILoggingService loggingService, ILoadingPopupService loadingPopupService, IRidePopupsService ridePopupsService, IExecutionWrapper executionWrapper, IApplicationContext applicationContext, IDeviceInfoProvider deviceInfoProvider, IBatteryProvider batteryProvider, IRideNotificationsService rideNotificationsService, IRideAvailabilityService rideAvailabilityService, IRemoteSettingsService remoteSettingsService)
        {
            _settings = settings;
            _backendCommunicationHelper = backendCommunicationHelper;
            _statusProvider = statusProvider;
            _eventStoreService = eventStoreService;
            _jobsService = jobsService;
            _vehicleActivationService = vehicleActivationService;
            _rideEventsService = rideEventsService;
            _gpsProvider = gpsProvider;
            _locationListenerService = locationListenerService;
            _rideConfigurationService = rideConfigurationService;
            _timerService = timerService;
            _rideMonitorService = rideMonitorService;
            _dateTimeService = dateTimeService;
            _localizationDataSendService = localizationDataSendService;
            _lastLocationProvider = lastLocationProvider;
            _mapper = mapper;
            _recentVehicleProvider = recentVehicleProvider;
            _vehicleVerificationService = vehicleVerificationService;
            _loggingService = loggingService;
            _loadingPopupService = loadingPopupService;
            _ridePopupsService = ridePopupsService;
            _executionWrapper = executionWrapper;
            _applicationContext = applicationContext;
            _deviceInfoProvider = deviceInfoProvider;
            _batteryProvider = batteryProvider;
            _rideNotificationsService = rideNotificationsService;
            _rideAvailabilityService = rideAvailabilityService;
            _remoteSettingsService = remoteSettingsService;
        }

        #endregion

        #region [ public properties ]
        
        /// <summary>
        /// Exposes the same timer instance that StartTimer, RestoreTimer and StopTimer act on.
        /// </summary>
        public ITimerService RideTimer => _timerService;
        /// <summary>
        /// The setter raises PropertyChanged only when the value actually changes; see SetField.
        /// </summary>
        public RideConfigurationType? RideConfigurationType
        {
            get => _rideConfigurationType;
            set => SetField(ref _rideConfigurationType, value);
        }
        public bool TolledRideInProgress
        {
            get => _tolledRideInProgress;
            set => SetField(ref _tolledRideInProgress, value);
        }
        public bool SentRideInProgress
        {
            get => _sentRideInProgress;
            set => SetField(ref _sentRideInProgress, value);
        }

        public IRideMonitorService RideMonitorService => _rideMonitorService;

        /// <summary>
        /// Raised by FinishRideForSecurityReasonAsync after FinishRideAsync has completed, with the
        /// termination reason as the argument.
        /// </summary>
        public EventHandler<EnvironmentIntegrityBreakType> RideFinishedForSecurityReasonsEvent { get; set; }

        #endregion

        #region [ public methods ]

        /// <summary>
        /// Rebuilds the runtime state of a ride that was already running. It sets the flags from
        /// what the stored configuration holds, reconfigures the event hub and jobs from a fresh
        /// status, and restarts collection and the timer. If GPS is unavailable it finishes the
        /// ride instead and calls cannotRestoreEvent rather than completed.
        /// </summary>
        public async Task RestoreRideAsync([NotNull] EventHandler completed, EventHandler<EnvironmentIntegrityBreakType> cannotRestoreEvent = null)
        {
            _rideConfiguration = _rideConfigurationService.GetRideConfiguration();

            // A stored vehicle means a tolled part is active, and a stored SENT configuration
            // means a sent part is active. For a mixed ride both flags can be set.
            if (_rideConfiguration?.Vehicle != null)
            {
                TolledRideInProgress = true;
            }

            if (_rideConfiguration?.SENTConfig != null)
            {
                SentRideInProgress = true;
            }

            _applicationContext.RestoreCurrentVehicle();
            StartMonitoring();

            // The event hub is configured from this refreshed status rather than from the status
            // the provider holds.
            var statusResult = await _backendCommunicationHelper.GetRefreshedStatusAsync(CancellationToken.None);

            // The type is set before ConfigureEventHub because
            // ConfigureLocalizationCreateAndSendJobs chooses which jobs to configure by the
            // configuration type and the in-progress flags.
            RideConfigurationType = (RideConfigurationType)_rideConfiguration.Type;
            ConfigureEventHub(statusResult);

            // The status refresh job is configured and the data-send group started before the GPS
            // check. The early-return path that finishes the ride therefore runs after these
            // steps.
            await _jobsService.ConfigureJobsAsync(new StatusRefreshOptions("StatusRefreshJob", 60));
            await _jobsService.StartJobsAsync(JobTypes.DataSendGroup);
           

            // When a previous timer tick time was persisted, a resume event is written with the
            // current time and that last tick time.
            if (_settings.LastRideTimerTickDateTime.HasValue)
            {
                await _rideEventsService.CreateApplicationResumeEventAsync(_dateTimeService.NowOffset, new (_settings.LastRideTimerTickDateTime.Value));
            }

            // Passing false to the availability check goes to the GPS provider as is. On failure,
            // FinishRideCausedGpsDisable ends the ride through the security-reason path, and
            // completed is never invoked.
            if (!await _gpsProvider.CheckIfGpsIsAvailable(false))
            {
                await FinishRideCausedGpsDisable();
                cannotRestoreEvent?.Invoke(this, EnvironmentIntegrityBreakType.GpsDisabled);

                return;
            }

            // StartTimer stamps the current time as the last tick and starts the timer.
            // RestoreTimer then rewinds it to the persisted ride start, so the elapsed time
            // continues from when the ride first began.
            await StartCollectingLocation();
            _rideMonitorService.Reset();
            StartTimer();
            _timerService.RestoreTimer(GetRideStartDateTime());
            _deviceInfoProvider.SetKeepScreenOn(true);
            completed.Invoke(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// Starts a new ride from the stored configuration. The steps are: refresh the status over
        /// the network, check availability, start monitoring, set the flags, then dispatch on the
        /// configuration type to the matching Prepare method. If the type ends up null,
        /// rideConfigurationFailed is raised.
        /// </summary>
        public async Task StartRideAsync([NotNull] EventHandler rideConfigurationCompleted, EventHandler<VehicleAvailabilityStatus> vehicleSetFailedEventHandler = null,
            EventHandler rideConfigurationFailed = null)
        {
            _rideConfiguration = _rideConfigurationService.GetRideConfiguration();

            // The status is refreshed under the network-required wrapper, and its result is what
            // the availability check receives.
            var statusRefreshResult = await _executionWrapper.ExecuteWithNetworkRequiredAsync(SendStatusRefreshEvent, true);

            // With no stored configuration the availability check is skipped. No case of the
            // switch below matches, so the start ends at the RideConfigurationType null check.
            if (_rideConfiguration != null && !await _rideAvailabilityService.IsRideAvailableAsync(statusRefreshResult, _rideConfiguration))
            {
                rideConfigurationFailed?.Invoke(this, System.EventArgs.Empty);
                return;
            }

            StartMonitoring();

            // The flags are taken from the configuration service before preparation.
            // PrepareMixedRide and ConfigureLocalizationCreateAndSendJobs branch on them.
            TolledRideInProgress = _rideConfigurationService.IsTolled;
            SentRideInProgress = _rideConfigurationService.IsSent;

            // Reads the status the provider currently holds. A null status throws
            // InvalidOperationException, but only inside a matched case.
            var statusResult = _statusProvider.GetStatus();

            // The stored Type is an int and is compared against the enum values cast to int. An
            // unknown value matches no case, leaving RideConfigurationType unchanged.
            switch (_rideConfiguration?.Type)
            {
                case (int)Domain.Enums.RideConfigurationType.Tolled:
                    // The type is set before preparing the ride. If vehicle verification fails,
                    // PrepareTolledRide or PrepareMixedRide sets it back to null; the check below
                    // then raises rideConfigurationFailed in addition to
                    // vehicleSetFailedEventHandler.
                    RideConfigurationType = Domain.Enums.RideConfigurationType.Tolled;
                    await PrepareTolledRide(rideConfigurationCompleted, statusResult ?? throw new InvalidOperationException("Status in settings is empty"), null, vehicleSetFailedEventHandler);
                    break;
                case (int)Domain.Enums.RideConfigurationType.Sent:
                    RideConfigurationType = Domain.Enums.RideConfigurationType.Sent;
                    await PrepareSentRide(rideConfigurationCompleted, statusResult ?? throw new InvalidOperationException("Status in settings is empty"));
                    break;
                case (int)Domain.Enums.RideConfigurationType.Mixed:
                    RideConfigurationType = Domain.Enums.RideConfigurationType.Mixed;
                    await PrepareMixedRide(rideConfigurationCompleted, statusResult ?? throw new InvalidOperationException("Status in settings is empty"), null, vehicleSetFailedEventHandler);
                    break;
            }

            // Reached as null when no case matched and no type was set earlier, or when a Prepare
            // method cleared the type after an unavailable vehicle.
            if (RideConfigurationType == null)
            {
                rideConfigurationFailed?.Invoke(this, System.EventArgs.Empty);
                return;
            }

            _deviceInfoProvider.SetKeepScreenOn(true);
        }

        /// <summary>
        /// Adds the tolled part to a running mixed ride. It maps and stores the vehicle, sets the
        /// status, verifies the vehicle against the provider's status and activates it. On success
        /// the tolled jobs are configured and started; otherwise the vehicle is removed again. With
        /// no stored configuration nothing happens and neither callback runs.
        /// </summary>
        public async Task StartTolledInMixedRideAsync(Vehicle vehicle, Action onActivationSucceeded, Action onActivationFailed)
        {
            _rideConfiguration = _rideConfigurationService.GetRideConfiguration();

            if (_rideConfiguration != null)
            {
                // The vehicle is stored in the configuration before the status is set.
                // Verification then runs against the status the provider holds afterwards.
                _rideConfiguration.Vehicle = _mapper.Map<Domain.Models.RideConfiguration.Vehicle>(vehicle);
                _rideConfigurationService.SetRideConfiguration(_rideConfiguration);

                await _backendCommunicationHelper.SetStatusAsync(CancellationToken.None, true, true);

                var statusResult = _statusProvider.GetStatus();
                // A status without Transit is handled like an unavailable vehicle, because the
                // success path needs Transit's collection and sampling rates for the tolled jobs.
                if (statusResult?.Transit != null && await _vehicleVerificationService.VerifyVehicleAvailabilityAsync(_rideConfiguration.Vehicle, statusResult) == Domain.Enums.VehicleAvailabilityStatus.Available)
                {
                    await _vehicleActivationService.ActivateAsync(async () =>
                        {
                            TolledRideInProgress = true;
                            // The tolled event-creating and data-sending jobs use
                            // Transit.CollectionRate and Transit.SamplingRate respectively.
                            _jobsService.ConfigureTolledLocalizationEventCreateJob(new LocalizationEventCreatingOptions("TolledLocalizationEventCreateJob", statusResult.Transit.CollectionRate));
                            _jobsService.ConfigureTolledLocalizationDataSendJob(new LocalizationDataSendingOptions("TolledLocalizationDataSendJob", statusResult.Transit.SamplingRate));

                            await _rideEventsService.CreateStartJourneyEventAsync(await _gpsProvider.RequestCurrentLocationAsync());

                            await _jobsService.StartJobsAsync(JobTypes.TolledJourneyGroup);
                            await _jobsService.StartJobsAsync(JobTypes.TolledDataSendGroup);

                            // The vehicle is recorded as recent only after the start-journey event
                            // is written and both tolled groups have started.
                            _recentVehicleProvider.SetRecentVehicle(vehicle);

                            await _loadingPopupService.HideLoaderAsync();
                            onActivationSucceeded();
                        },
                        async () => await RemoveVehicleAsync(),
                        true);
                }
                else
                {
                    await RemoveVehicleAsync();
                }
            }

            // Rollback used for both a failed verification and a failed activation. It reports the
            // failure first, then clears and saves the vehicle on the current _rideConfiguration,
            // then hides the loader.
            async Task RemoveVehicleAsync()
            {
                onActivationFailed();

                _rideConfiguration.Vehicle = null;
                _rideConfigurationService.SetRideConfiguration(_rideConfiguration);

                await _loadingPopupService.HideLoaderAsync();
            }
        }

        /// <summary>
        /// Ends the ride for an integrity reason, at most once at a time. It returns early when no
        /// type is set, when the configuration says DuringRide is false, or when finishing is
        /// already in progress. With a null configuration or a null DuringRide, the
        /// null-conditional comparison is false and the guard does not return.
        /// </summary>
        public async Task FinishRideForSecurityReasonAsync(EnvironmentIntegrityBreakType terminationReason)
        {
            if (!RideConfigurationType.HasValue || _rideConfiguration?.DuringRide == false || _rideFinishingInProgress)
            {
                return;
            }

            _rideFinishingInProgress = true;

            // The fake-GPS event is written before FinishRideAsync, while event creation and
            // sending are still running.
            if (terminationReason == EnvironmentIntegrityBreakType.FakeLocationDetected)
            {
                await _rideEventsService.CreateFakeGpsDetectedEventAsync(_dateTimeService.UtcNowOffset);
            }

            if (Debugger.IsAttached)
            {
                Console.WriteLine($"Ride finished for security reason {terminationReason}");
            }

            // The ride is fully finished before subscribers hear of it, and before the user
            // notification and the termination message are created.
            await FinishRideAsync();
            RideFinishedForSecurityReasonsEvent?.Invoke(this, terminationReason);

            await _rideNotificationsService.ShowRideTerminationNotificationAsync(terminationReason);
            await _rideNotificationsService.CreateRideTerminationMessageAsync(terminationReason);     

            _rideFinishingInProgress = false;
        }

        /// <summary>
        /// Ends whatever ride is active. It stops monitoring and event-creating jobs, writes end
        /// events by configuration type, stops and flushes the data-send jobs, and finally clears
        /// timer, last location, coordinator configuration, type and keep-screen-on. Last location
        /// is cleared only after the end events, because they read it.
        /// </summary>
        public async Task FinishRideAsync()
        {
            await StopMonitoringRide();
            await StopCollectingLocationsAndCreatingEvents();

            switch (_rideConfiguration?.Type)
            {
                // For pure tolled or pure sent rides the end event is written without checking the
                // in-progress flag. Only mixed rides consult the flags.
                case (int)Domain.Enums.RideConfigurationType.Tolled:
                    await FinishTolledRide();
                    break;
                case (int)Domain.Enums.RideConfigurationType.Sent:
                    await FinishSentRide();
                    break;
                case (int)Domain.Enums.RideConfigurationType.Mixed:
                    if (TolledRideInProgress)
                    {
                        await FinishTolledRide();
                    }

                    if (SentRideInProgress)
                    {
                        await FinishSentRide();
                    }

                    break;
            }

            // The end events above are created before this step, whose final
            // SendLocalizationDataAsync calls run after them.
            await StopSendingEvents();

            _timerService.StopTimer();
            _lastLocationProvider.Clear();
            _settings.RideCoordinatorConfiguration = null;
            RideConfigurationType = null;
            _deviceInfoProvider.SetKeepScreenOn(false);
        }

        /// <summary>
        /// Ends only the tolled part of a mixed ride. It writes the end-journey event, stops both
        /// tolled job groups, flushes tolled localization data and removes the vehicle from the
        /// stored configuration. Sent jobs keep running.
        /// </summary>
        public async Task FinishTolledInMixedRideAsync()
        {
            await FinishTolledRide();

            await _jobsService.StopJobsAsync(JobTypes.TolledJourneyGroup);
            await _jobsService.StopJobsAsync(JobTypes.TolledDataSendGroup);

            await _localizationDataSendService.SendLocalizationDataAsync(TargetSystemType.TargetSystemTolledOrLight, _remoteSettingsService.EventHubPackageSize);

            _rideConfiguration = _rideConfigurationService.GetRideConfiguration();
            if (_rideConfiguration != null)
            {
                _rideConfiguration.Vehicle = null;
                _rideConfigurationService.SetRideConfiguration(_rideConfiguration);
            }

            TolledRideInProgress = false;
        }

        /// <summary>
        /// Points the event store at the status's event stream and configures localization and ride
        /// monitor jobs. The URL is split into a base URL and a path. A missing address or
        /// authorization header raises rideConfigurationFailed with a null sender and skips all job
        /// configuration.
        /// </summary>
        public void ConfigureEventHub([NotNull] StatusResult statusResult, bool resetSendDataTimer = false, EventHandler rideConfigurationFailed = null)
        {
            var eventStream = statusResult.EventStream;
            if (eventStream?.Address == null || eventStream.AuthorizationHeader == null)
            {
                rideConfigurationFailed?.Invoke(null, System.EventArgs.Empty);
                return;
            }

            _eventStoreService.Configure(UrlHelper.GetBaseUrl(statusResult.EventStream.Address), statusResult.EventStream.AuthorizationHeader, UrlHelper.GetPathFromUrl(statusResult.EventStream.Address));
            ConfigureLocalizationCreateAndSendJobs(statusResult);

            // Only when asked, both the tolled and the sent data-send groups are reset.
            if (resetSendDataTimer)
            {
                _jobsService.ResetJobAsync(JobTypes.TolledDataSendGroup);
                _jobsService.ResetJobAsync(JobTypes.SentDataSendGroup);
            }

            _jobsService.ConfigureRideMonitorJob(new RideMonitorJobOptions("RideMonitorJob", 1));
        }

        /// <summary>
        /// Switches the weight-category flag of the current ride. If there is no configuration or
        /// the value is unchanged, nothing is done. The new value is saved before activation.
        /// Success writes an on or off event, remembers the choice in settings and hides the
        /// loader. Failure saves the opposite value back and hides the loader.
        /// </summary>
        public async Task SetWeightCategoryIncreasedAsync(bool weightCategoryIncreased)
        {
            _rideConfiguration = _rideConfigurationService.GetRideConfiguration();

            if (_rideConfiguration != null && _rideConfiguration.WeightCategoryIncreased != weightCategoryIncreased)
            {
                _rideConfiguration.WeightCategoryIncreased = weightCategoryIncreased;
                _rideConfigurationService.SetRideConfiguration(_rideConfiguration);

                await _vehicleActivationService.ActivateAsync(async () =>
                    {
                        if (weightCategoryIncreased)
                        {
                            // The success path reads Vehicle.Id and LicensePlateNumber, so it
                            // expects the configuration to hold a vehicle.
                            await _rideEventsService.CreateWeightCategoryIncreaseOnEventAsync(
                                _dateTimeService.UtcNowOffset, _rideConfiguration.Vehicle.Id, _rideConfiguration.Vehicle.LicensePlateNumber);
                        }
                        else
                        {
                            await _rideEventsService.CreateWeightCategoryIncreaseOffEventAsync(
                                _dateTimeService.UtcNowOffset, _rideConfiguration.Vehicle.Id, _rideConfiguration.Vehicle.LicensePlateNumber);
                        }

                        _settings.RecentTravelingWithTrailer = weightCategoryIncreased;

                        await _loadingPopupService.HideLoaderAsync();
                    },
                    async () =>
                    {
                        // Restores the previous value. Only a real change reaches this point, so
                        // the previous value is the negation of the requested one.
                        _rideConfiguration.WeightCategoryIncreased = !weightCategoryIncreased;
                        _rideConfigurationService.SetRideConfiguration(_rideConfiguration);

                        await _loadingPopupService.HideLoaderAsync();
                    },
                    false);
            }
        }

        #endregion

        #region [ private methods ]

        /// <summary>
        /// Verifies the configured vehicle against the status and activates it. On success it
        /// configures the event hub, writes the start-journey event at the current location, starts
        /// collection and the timer, stamps the start time and reports success. An unavailable
        /// vehicle clears RideConfigurationType and reports the verification status.
        /// </summary>
        private async Task PrepareTolledRide(EventHandler rideConfigurationSuccessHandler, StatusResult statusResult, EventHandler rideConfigurationFailedHandler = null, EventHandler<VehicleAvailabilityStatus> vehicleSetFailedEventHandler = null)
        {
            var vehicleSetStatus = await _vehicleVerificationService.VerifyVehicleAvailabilityAsync(_rideConfiguration.Vehicle, statusResult);
            if (vehicleSetStatus == Domain.Enums.VehicleAvailabilityStatus.Available)
            {
                await _vehicleActivationService.ActivateAsync(async () =>
                        {
                            _loadingPopupService.ResetPopupToInitial();

                            // Called without a failure handler, so a status lacking event stream
                            // details skips configuration with no callback.
                            ConfigureEventHub(statusResult);

                            await _rideEventsService.CreateStartJourneyEventAsync(await _gpsProvider.RequestCurrentLocationAsync());
                            await StartCollectingLocation();
                            StartTimer();
                            SetRideStartTimestamp();
                            rideConfigurationSuccessHandler(this, System.EventArgs.Empty);
                        },
                        () =>
                        {
                            // Reports the status captured by the verification above, which on this
                            // branch is Available.
                            vehicleSetFailedEventHandler?.Invoke(this, vehicleSetStatus);
                        },
                        true);
            }
            else
            {
                RideConfigurationType = null;
                vehicleSetFailedEventHandler?.Invoke(this, vehicleSetStatus);
            }
        }

        /// <summary>
        /// A sent ride needs no vehicle verification. The event hub is configured, start events are
        /// written for the general ride and for each chosen sent item, then collection and the
        /// timer start.
        /// </summary>
        private async Task PrepareSentRide(EventHandler rideConfigurationSuccessHandler, StatusResult statusResult, EventHandler rideConfigurationFailedHandler = null)
        {
            ConfigureEventHub(statusResult, false, rideConfigurationFailedHandler);

            await CreateSentStartEvents();

            await StartCollectingLocation();
            StartTimer();
            SetRideStartTimestamp();
            rideConfigurationSuccessHandler?.Invoke(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// Dispatches on the flags set by StartRideAsync. Tolled only goes to PrepareTolledRide and
        /// sent only to PrepareSentRide. Both set, or neither set, falls through to verify the
        /// vehicle and start both parts together. For example, IsTolled true and IsSent false takes
        /// the first branch.
        /// </summary>
        private async Task PrepareMixedRide(EventHandler rideConfigurationSuccessHandler, StatusResult statusResult, EventHandler rideConfigurationFailedHandler = null, EventHandler<VehicleAvailabilityStatus> vehicleSetFailedEventHandler = null) 
        { 
            if(TolledRideInProgress && !SentRideInProgress)
            {
                await PrepareTolledRide(rideConfigurationSuccessHandler, statusResult, rideConfigurationFailedHandler, vehicleSetFailedEventHandler);
                return;
            }

            if (!TolledRideInProgress && SentRideInProgress)
            {
                await PrepareSentRide(rideConfigurationSuccessHandler, statusResult, rideConfigurationFailedHandler);
                return;
            }

            var vehicleSetStatus = await _vehicleVerificationService.VerifyVehicleAvailabilityAsync(_rideConfiguration.Vehicle, statusResult);
            if (vehicleSetStatus == Domain.Enums.VehicleAvailabilityStatus.Available)
            {
                await _vehicleActivationService.ActivateAsync(async () =>
                        {
                            ConfigureEventHub(statusResult, false, rideConfigurationFailedHandler);

                            await _rideEventsService.CreateStartJourneyEventAsync(await _gpsProvider.RequestCurrentLocationAsync());

                            // The sent start events are written after the tolled start-journey
                            // event, and both come before location collection starts.
                            await CreateSentStartEvents();

                            await StartCollectingLocation();
                            StartTimer();
                            SetRideStartTimestamp();
                            rideConfigurationSuccessHandler(this, System.EventArgs.Empty);
                        },
                        () =>
                        {
                            vehicleSetFailedEventHandler?.Invoke(this, vehicleSetStatus);
                        },
                        true);
            }
            else
            {
                RideConfigurationType = null;
                vehicleSetFailedEventHandler?.Invoke(this, vehicleSetStatus);
            }
        }

        /// <summary>
        /// Persists the current time as the last tick before starting the timer. RestoreRideAsync
        /// later uses this value to create the resume event.
        /// </summary>
        private void StartTimer()
        {
            _settings.LastRideTimerTickDateTime = _dateTimeService.Now;
            _timerService.StartTimer();
        }

        /// <summary>
        /// Writes one general start event with a null sent number, then one per chosen sent item.
        /// Each event requests a fresh current location, so two chosen items produce three events
        /// and three location requests.
        /// </summary>
        private async Task CreateSentStartEvents()
        {
            await _rideEventsService.CreateStartSentEventAsync(_dateTimeService.NowOffset, null, await _gpsProvider.RequestCurrentLocationAsync());

            var sentRides = GetChosenSentRides();
            if (sentRides != null)
            {
                foreach (var sentRide in sentRides)
                {
                    await _rideEventsService.CreateStartSentEventAsync(_dateTimeService.NowOffset, sentRide.SentNumber, await _gpsProvider.RequestCurrentLocationAsync());
                }
            }
        }

        /// <summary>
        /// Begins location listening and starts the journey, data-send and ride monitor job groups.
        /// </summary>
        private async Task StartCollectingLocation()
        {
            //reset these props before starting jobs
            _settings.LastLocationSetDateTime = null;
            _settings.LocationDataSendFailedDateTime = null;

            _locationListenerService.StartListeningChanges(false);

            try
            {
                // All four groups are started in one try block. An ObjectAlreadyExistsException
                // from any start is ignored, but it also skips the groups after it. Other
                // exceptions are logged and not rethrown.
                await _jobsService.StartJobsAsync(JobTypes.TolledJourneyGroup);
                await _jobsService.StartJobsAsync(JobTypes.SentJourneyGroup);
                await _jobsService.StartJobsAsync(JobTypes.TolledDataSendGroup);
                await _jobsService.StartJobsAsync(JobTypes.SentDataSendGroup);
            }
            catch (ObjectAlreadyExistsException)
            {
            }
            catch (Exception e)
            {
                await _loggingService.LogErrorAsync(e);
            }

            // The ride monitor is started in its own try block, so it runs even when the job
            // groups above threw.
            _rideMonitorService.StartMonitoringRide();
            try
            {
                await _jobsService.StartJobsAsync(JobTypes.RideMonitor);
            }
            catch (ObjectAlreadyExistsException)
            {
            }
            catch (Exception e)
            {
                await _loggingService.LogErrorAsync(e);
            }
        }

        /// <summary>
        /// Stored as local time with the invariant culture. GetRideStartDateTime parses it with the
        /// same pattern, so the two formats must stay identical.
        /// </summary>
        private void SetRideStartTimestamp() => _settings.RideStartTimestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);

        private DateTime GetRideStartDateTime()
        {
            // An empty timestamp or the value "0" has no usable start, and the current time is
            // used instead.
            if (string.IsNullOrEmpty(_settings.RideStartTimestamp) || _settings.RideStartTimestamp == "0")
            {
                return DateTime.Now;
            }

            return DateTime.ParseExact(_settings.RideStartTimestamp, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Stops only the event-creating side. The data-send groups keep running until
        /// StopSendingEvents, so events created meanwhile can still be sent.
        /// </summary>
        private async Task StopCollectingLocationsAndCreatingEvents()
        {
            _locationListenerService.StopListeningChanges();

            await _jobsService.StopJobsAsync(JobTypes.TolledJourneyGroup);
            await _jobsService.StopJobsAsync(JobTypes.SentJourneyGroup);
        }

        /// <summary>
        /// After the data-send jobs stop, remaining localization data is sent directly for the
        /// tolled and the sent target, using the package size from remote settings.
        /// </summary>
        private async Task StopSendingEvents()
        {
            await _jobsService.StopJobsAsync(JobTypes.TolledDataSendGroup);
            await _jobsService.StopJobsAsync(JobTypes.SentDataSendGroup);
            await _localizationDataSendService.SendLocalizationDataAsync(TargetSystemType.TargetSystemTolledOrLight, _remoteSettingsService.EventHubPackageSize);
            await _localizationDataSendService.SendLocalizationDataAsync(TargetSystemType.TargetSystemSent, _remoteSettingsService.EventHubPackageSize);

        }

        /// <summary>
        /// Each StartMonitoring call adds one battery subscription, and each call here removes one.
        /// </summary>
        private async Task StopMonitoringRide()
        {
            await _jobsService.StopJobsAsync(JobTypes.RideMonitor);
            _rideMonitorService.StopMonitoringRide();

            _batteryProvider.BatteryStateChangedEvent -= BatteryProviderOnBatteryStateChangedEvent;
        }

        /// <summary>
        /// Flattens the items of every sent list and keeps those whose SentStatus marks them as
        /// chosen. It reads the configuration from the service rather than the cached field, and
        /// returns null when there is no configuration or no SENT configuration.
        /// </summary>
        private List<SentItem> GetChosenSentRides()
        {
            return _rideConfigurationService.GetRideConfiguration()?.SENTConfig?.SentList.SelectMany(x => x.Items).Where(x => x.SentStatus == SentChosenId).ToList();
        }

        #region [ INotifyPropertyChanged ]

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Assigns and notifies only when the default equality comparer sees a change.
        /// CallerMemberName supplies the calling property's name.
        /// </summary>
        private void SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return;
            }

            field = value;
            OnPropertyChanged(propertyName);
        }

        #endregion

        private async Task FinishTolledRide()
        {
            // Prefers the last known location, passing true, and falls back to the last saved one.
            // FinishRideAsync clears the last location only after this has run.
            await _rideEventsService.CreateEndJourneyEventAsync(_lastLocationProvider.GetLastKnownLocation(true) ?? _lastLocationProvider.GetLastSavedLocation());
            _tolledRideInProgress = false;
        }

        /// <summary>
        /// Mirrors CreateSentStartEvents: one stop event per chosen item, then the general stop
        /// event, which passes an empty string where the start passed null.
        /// </summary>
        private async Task FinishSentRide()
        {
            var activeSentRides = GetChosenSentRides();
            if (activeSentRides != null)
            {
                foreach (var sentRide in activeSentRides)
                {
                    await _rideEventsService.CreateStopSentEventAsync(_dateTimeService.NowOffset, sentRide.SentNumber, _lastLocationProvider.GetLastKnownLocation(false) ?? _lastLocationProvider.GetLastSavedLocation());
                }
            }

            await _rideEventsService.CreateStopSentEventAsync(_dateTimeService.NowOffset, string.Empty, _lastLocationProvider.GetLastKnownLocation(false) ?? _lastLocationProvider.GetLastSavedLocation());
            _sentRideInProgress = false;
        }

        /// <summary>
        /// Configures jobs with null options, then ends the ride through the security path with
        /// GpsDisabled. That path's guard still applies.
        /// </summary>
        private async Task FinishRideCausedGpsDisable()
        {
            await _jobsService.ConfigureJobsAsync(null);
            await FinishRideForSecurityReasonAsync(EnvironmentIntegrityBreakType.GpsDisabled);
        }

        /// <summary>
        /// Configures event-creating and data-sending jobs by configuration type. Tolled options go
        /// in the first argument and sent options in the second. A status without Transit
        /// configures nothing.
        /// </summary>
        private void ConfigureLocalizationCreateAndSendJobs([NotNull] StatusResult statusResult)
        {
            if (statusResult.Transit == null)
            {
                return;
            }

            if (_rideConfiguration?.Type == (int)Domain.Enums.RideConfigurationType.Tolled)
            {
                _jobsService.ConfigureLocalizationEventCreateJob(
                    new LocalizationEventCreatingOptions("TolledLocalizationEventCreateJob", statusResult.Transit.CollectionRate), null);
                _jobsService.ConfigureLocalizationDataSendJob(new LocalizationDataSendingOptions("TolledLocalizationDataSendJob", statusResult.Transit.SamplingRate), null);
            }
            else if (_rideConfiguration?.Type == (int)Domain.Enums.RideConfigurationType.Sent)
            {
                _jobsService.ConfigureLocalizationEventCreateJob(
                    null, new LocalizationEventCreatingOptions("SentLocalizationEventCreateJob", statusResult.Transit.SentCollectionRate));
                _jobsService.ConfigureLocalizationDataSendJob(
                    null, new LocalizationDataSendingOptions("SentLocalizationDataSendJob", statusResult.Transit.SentSamplingRate));
            }
            else if (_rideConfiguration?.Type == (int)Domain.Enums.RideConfigurationType.Mixed)
            {
                // Each slot is filled only for an active part. For example, a mixed ride with only
                // the sent flag set passes null for tolled and sent options with
                // SentCollectionRate and SentSamplingRate.
                _jobsService.ConfigureLocalizationEventCreateJob(
                    TolledRideInProgress ? new LocalizationEventCreatingOptions("TolledLocalizationEventCreateJob", statusResult.Transit.CollectionRate) : null,
                    SentRideInProgress ? new LocalizationEventCreatingOptions("SentLocalizationEventCreateJob", statusResult.Transit.SentCollectionRate) : null);
                _jobsService.ConfigureLocalizationDataSendJob(
                    TolledRideInProgress ? new LocalizationDataSendingOptions("TolledLocalizationDataSendJob", statusResult.Transit.SamplingRate) : null,
                    SentRideInProgress ? new LocalizationDataSendingOptions("SentLocalizationDataSendJob", statusResult.Transit.SentSamplingRate) : null);
            }
        }

        private void StartMonitoring()
        {
            // The handler is built on the first call only. It shows the battery-saver
            // notification, then the battery-saver popup.
            _batterySaverEnabledEventHandler ??= async (_, e) =>
            {
                await _rideNotificationsService.ShowBatterySaverModeEnabledNotificationAsync();
                await _ridePopupsService.ShowBatterySaverModeIsEnabledAsync();
            };

            _batteryProvider.BatteryStateChangedEvent += BatteryProviderOnBatteryStateChangedEvent;
        }

        /// <summary>
        /// Reacts only when the battery saver is reported as enabled. Battery state changes with
        /// the saver off are ignored.
        /// </summary>
        private void BatteryProviderOnBatteryStateChangedEvent(object e, BatteryEventArgs args)
        {
            if (args.IsBatterySaverEnabled)
            {
                _batterySaverEnabledEventHandler?.Invoke(this, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Status refresh used by StartRideAsync through the network-required wrapper.
        /// </summary>
        private async Task SendStatusRefreshEvent()
        {
            await _backendCommunicationHelper.SetStatusAsync(CancellationToken.None, true);
        }

        #endregion
    }
}
