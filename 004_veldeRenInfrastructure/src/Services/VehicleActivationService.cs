/*
 * Activates the ride's vehicle through the backend, retrying with the timeouts listed in the
 * status. ActivateAsync loads the ride configuration and status, stores them and the timeout list
 * on the instance, and starts the first attempt. TryActivateVehicle makes one backend call and
 * routes its result to success, an error popup or a retry. ShowRetryVehicleActivationAsync shows a
 * popup whose retry action calls TryActivateVehicle again. The configuration, timeout list and
 * index live in fields, so ActivateAsync must run before any attempt, and each call to it resets
 * them.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Helpers;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.Contracts.Providers;
using veldeRen.Application.Contracts.Wrappers;
using veldeRen.Domain.Models.RideConfiguration;
using Microsoft.Maui.Devices;

namespace veldeRen.Infrastructure.Services
{
    public class VehicleActivationService : IVehicleActivationService
    {
        private readonly IBackendCommunicationHelper _backendCommunicationHelper;
        private readonly IRideConfigurationService _rideConfigurationService;
        private readonly IRidePopupsService _ridePopupsService;
        private readonly IStatusProvider _statusProvider;
        private readonly ILoadingPopupService _loadingPopupService;
        private readonly IWebBrowserService _webBrowserService;
        private readonly IAppSettingsService _appSettingsService;
        private readonly IExecutionWrapper _executionWrapper;
        private readonly ILoadingPopupModelCreator _loadingPopupModelCreator;

        private RideConfiguration _rideConfiguration;
        /// <summary>
        /// Timeout list from the status. _currentTimeoutIndex points into it, and _currentTimout
        /// holds the entry at that index, which each attempt sends to the backend.
        /// </summary>
        private System.Collections.Generic.IList<int> _timeouts;
        private int _currentTimeoutIndex;
        private int _currentTimout;

        public VehicleActivationService(
            IBackendCommunicationHelper backendCommunicationHelper,
            IRideConfigurationService rideConfigurationService,
            IRidePopupsService ridePopupsService,
            IStatusProvider statusProvider,
            ILoadingPopupService loadingPopupService,
            IWebBrowserService webBrowserService,
            IAppSettingsService appSettingsService,
            IExecutionWrapper executionWrapper,
            ILoadingPopupModelCreator loadingPopupModelCreator)
        {
            _backendCommunicationHelper = backendCommunicationHelper;
            _rideConfigurationService = rideConfigurationService;
            _ridePopupsService = ridePopupsService;
            _statusProvider = statusProvider;
            _loadingPopupService = loadingPopupService;
            _webBrowserService = webBrowserService;
            _appSettingsService = appSettingsService;
            _executionWrapper = executionWrapper;
            _loadingPopupModelCreator = loadingPopupModelCreator;
        }

        public async Task ActivateAsync(Action onActivationSucceeded, Action onActivationFailed, bool start = true)
        {
            _loadingPopupService.ChangeLoadingPopup(_loadingPopupModelCreator.VehicleActivationInProgressPopup);
            _rideConfiguration = _rideConfigurationService.GetRideConfiguration();
            var status = _statusProvider.GetStatus();
            // A missing billing account or a missing status ends activation at once through the
            // failure callback, with no backend call. The billing account's Id is later cast to
            // long for the request.
            if (_rideConfiguration?.Vehicle?.BillingAccount == null || status == null)
            {
                onActivationFailed?.Invoke();
                return;
            }

            _timeouts = status.PushObeTimeouts;
            // An empty timeout list leaves no value for the first attempt, so it also counts as a
            // failure.
            if (!_timeouts.Any())
            {
                onActivationFailed?.Invoke();
                return;
            }

            // Each activation starts again from the first timeout, so retries from an earlier
            // activation don't carry over.
            _currentTimeoutIndex = 0;
            _currentTimout = _timeouts[_currentTimeoutIndex];
            await TryActivateVehicle(onActivationSucceeded, onActivationFailed, start);
        }

        private async Task TryActivateVehicle(Action onActivationSucceeded, Action onActivationFailed, bool start)
        {
            // Retries come back to this method from a popup, so the loader is shown again if it is
            // no longer visible.
            if (!_loadingPopupService.IsLoaderVisible)
            {
                await _loadingPopupService.ShowLastLoaderAsync();
            }

            // Starts as a non-null result so the timeout callback below can set Timeout on it even
            // when the backend call never assigns a value.
            var activationResult = new Domain.Models.Backend.ActivateVehicle.ActivateVehicleResult();
            // The request sends the current timeout multiplied by 1000, so 15 becomes 15000. The
            // lambda after the first true sets Timeout on the result, and when the wrapper invokes
            // it, the timeout branch below is taken.
            await _executionWrapper.ExecuteWithNetworkRequiredAsync(
                async () => activationResult = await _backendCommunicationHelper.ActivateVehicleAsync(
                    _rideConfiguration.Vehicle.Id,
                    (long)_rideConfiguration.Vehicle.BillingAccount.Id,
                    _rideConfiguration.WeightCategoryIncreased,
                    _currentTimout * 1000,
                    _rideConfiguration.MonitoringDeviceId,
                    start
                ),
                true,
                () => activationResult.Timeout = true,
                false,
                false,
                false,
                true);

            if (activationResult?.Timeout == true)
            {
                // Trace with timeouts [10, 20]: the first attempt uses 10. On a timeout, index 0
                // is below 1, so the index moves to 1, the next attempt will use 20, and a retry
                // popup is shown. If that attempt also times out, the list is exhausted and the
                // could-not-activate popup is shown instead.
                if (_currentTimeoutIndex < _timeouts.Count - 1)
                {
                    _currentTimeoutIndex++;
                    _currentTimout = _timeouts[_currentTimeoutIndex];
                    await ShowRetryVehicleActivationAsync(onActivationSucceeded, onActivationFailed, start);
                    return;
                }

                await _ridePopupsService.ShowCouldNotActivateVehicleAsync(
                    () =>
                    {
                        onActivationSucceeded?.Invoke();
                        return Task.CompletedTask;
                    },
                    () =>
                    {
                        onActivationFailed?.Invoke();
                        return Task.CompletedTask;
                    });
            }
            else if (activationResult?.Errors != null && activationResult.Errors.Any())
            {
                // The loader is hidden first so it doesn't cover the error popup, which receives
                // only the first error's code.
                await _loadingPopupService.HideLoaderAsync();
                await _ridePopupsService.ShowVehicleActivationErrorAsync(
                    () =>
                    {
                        onActivationFailed?.Invoke();
                        return Task.CompletedTask;
                    },
                    activationResult.Errors[0].ErrorCode,
                    async () =>
                    {
                        // The page address comes from the ID_ASSOCIATION_URL setting, and the
                        // second argument is true only on iOS.
                        await _webBrowserService.OpenPageAsync(_appSettingsService.GetConfigValue("ID_ASSOCIATION_URL"), DeviceInfo.Platform == DevicePlatform.iOS);
                    });
            }
            else
            {
                onActivationSucceeded?.Invoke();
            }
        }

        private async Task ShowRetryVehicleActivationAsync(Action onActivationSucceeded, Action onActivationFailed, bool start)
        {
            // DuringRide picks which of the two retry popups is shown. Both retry through
            // TryActivateVehicle with the already advanced timeout, and both fail through
            // onActivationFailed.
            if (_rideConfiguration.DuringRide)
            {
                await _ridePopupsService.ShowRetryVehicleActivationAsync(
                    () => TryActivateVehicle(onActivationSucceeded, onActivationFailed, start),
                    async () =>
                    {
                        onActivationFailed?.Invoke();
                    });
            }
            else
            {
                await _ridePopupsService.ShowRetryVehicleActivationZslObuAsync(
                    () => TryActivateVehicle(onActivationSucceeded, onActivationFailed, start),
                    async () =>
                    {
                        onActivationFailed?.Invoke();
                    });
            }
        }
    }
}
