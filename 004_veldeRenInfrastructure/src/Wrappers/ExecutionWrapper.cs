/*
 * Runs app actions with shared error handling: plain actions only get their exceptions logged,
 * while network-bound actions are gated on connectivity and have known request failures turned
 * into UI callbacks. ExecuteWithNetworkRequiredAsync optionally records the call for
 * RetryExecutionAsync, optionally shows a loader, and then runs PerformNetworkRequiredAction. That
 * method either executes the action through TryPerformNetworkOperation or, offline, runs the
 * no-network handling. Configure should be called before use, and callbacks left null are skipped.
 * The result is Success only when the action ran online without a caught exception.
 */
using ExternalConnector.NetworkCheck;
using veldeRen.Application.Constants;
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.Contracts.Wrappers;
using veldeRen.Domain.Enums;
using veldeRen.Domain.Exceptions;
using veldeRen.Domain.Models.Common;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;

namespace veldeRen.Infrastructure.Wrappers
{
    [ExcludeFromCodeCoverage]
    public class ExecutionWrapper : IExecutionWrapper
    {
        private readonly ILoggingService _loggingService;
        private readonly IEnvironmentIntegrityService _environmentIntegrityService;
        private readonly INetworkAccessService _networkAccessService;
        private readonly ITimeConsumingOperationService _timeConsumingOperationService;

        /// <summary>
        /// Set only through Configure; each is invoked with ?. so an unset callback is skipped.
        /// </summary>
        private Action _dateForbiddenCallback;
        private Action _requestUnauthorizedCallback;
        private Action _serverErrorCallback;
        private Action _noNetworkCallback;
        private Action _alternateNoNetworkCallback;
        private Action _tooLowVersionCallback;

        public ExecutionWrapper(ILoggingService loggingService, IEnvironmentIntegrityService environmentIntegrityService, INetworkAccessService networkAccessService, ITimeConsumingOperationService timeConsumingOperationService)
        {
            _loggingService = loggingService;
            _environmentIntegrityService = environmentIntegrityService;
            _networkAccessService = networkAccessService;
            _timeConsumingOperationService = timeConsumingOperationService;
        }

        public void Configure(Action dateForbiddenCallback, Action requestUnauthorizedCallback, Action serverErrorCallback, Action noNetworkCallback, Action tooLowVersionCallback, Action alternateNoNetworkCallback = null)
        {
            _dateForbiddenCallback = dateForbiddenCallback;
            _requestUnauthorizedCallback = requestUnauthorizedCallback;
            _serverErrorCallback = serverErrorCallback;
            _noNetworkCallback = noNetworkCallback;
            _tooLowVersionCallback = tooLowVersionCallback;
            _alternateNoNetworkCallback = alternateNoNetworkCallback;
        }

        /// <summary>
        /// Runs the action synchronously; any exception is logged, never rethrown, and goes
        /// unrecorded if no logging service was supplied.
        /// </summary>
        public async Task ExecuteAsync([NotNull] Action action)
        {
            try
            {
                action.Invoke();
            }
            catch (Exception ex)
            {
                if (_loggingService != null)
                {
                    await _loggingService.LogErrorAsync(ex);
                }
            }
        }

        /// <summary>
        /// Returns Failure offline, with no exception, or carrying the caught exception for the
        /// types handled in TryPerformNetworkOperation; any other exception propagates.
        /// </summary>
        public async Task<ExecutionResult> ExecuteWithNetworkRequiredAsync([NotNull] Func<Task> action, bool useLoader = false, Action noNetworkAction = null, bool ignoreNetworkError = false, bool ignoreServerError = false, bool useAlternateNoNetworkCallback = false, bool ignoreCallbacks = false)
        {
            var result = ExecutionResult.Success();
            if (!ignoreNetworkError)
            {
                // ExecutionWrapperData is used through its type, so the saved call is shared
                // rather than kept per instance. Calls that ignore network errors are not saved
                // and leave the previous retry target in place.
                ExecutionWrapperData.Set(action, noNetworkAction, useLoader, useAlternateNoNetworkCallback);
            }

            if (useLoader)
            {
                await _timeConsumingOperationService.PerformWithLoader(async () =>
                {
                    // The result is assigned from inside the loader's callback and returned once
                    // PerformWithLoader completes.
                    result = await PerformNetworkRequiredAction(action, noNetworkAction, ignoreNetworkError, ignoreServerError, useAlternateNoNetworkCallback, ignoreCallbacks);
                });
            }
            else
            {
                result = await PerformNetworkRequiredAction(action, noNetworkAction, ignoreNetworkError, ignoreServerError, useAlternateNoNetworkCallback, ignoreCallbacks);
            }

            return result;
        }

        /// <summary>
        /// Replays the last saved call with its loader, no-network action and callback choice.
        /// ignoreServerError and ignoreCallbacks are not saved, so the retry runs with both false
        /// and saves itself again.
        /// </summary>
        public async Task<ExecutionResult> RetryExecutionAsync()
        {
            if (ExecutionWrapperData.CurrentAction == null)
            {
                // Nothing has been saved yet, so there is nothing to retry.
                return ExecutionResult.Failure();
            }

            return await ExecuteWithNetworkRequiredAsync(ExecutionWrapperData.CurrentAction, ExecutionWrapperData.UseLoader, ExecutionWrapperData.NoNetworkSavedAction, useAlternateNoNetworkCallback: ExecutionWrapperData.UseAlternateNoNetworkCallback);
        }

        private async Task<ExecutionResult> PerformNetworkRequiredAction(Func<Task> action, Action noNetworkAction = null, bool ignoreNetworkError = false, bool ignoreServerError = false, bool useAlternateNoNetworkCallback = false, bool ignoreCallbacks = false)
        {
            // Both locals are set from the callbacks passed below and decide the returned result.
            Exception exception = null;
            bool noNetwork = false;
            await _networkAccessService.PerformNetworkOperationAsync(async () =>
            {
                exception = await TryPerformNetworkOperation(action, ignoreServerError);
            }, noNetworkCallback: () =>
            {
                noNetwork = true;
                // Ignoring network errors skips the caller's no-network action as well as every
                // shared callback.
                if (ignoreNetworkError)
                {
                    return Task.CompletedTask;
                }

                noNetworkAction?.Invoke();
                // ignoreCallbacks still runs the caller's own action but suppresses the shared
                // no-network callbacks.
                if (ignoreCallbacks)
                {
                    return Task.CompletedTask;
                }

                if (useAlternateNoNetworkCallback)
                {
                    _alternateNoNetworkCallback?.Invoke();
                }
                else
                {
                    _noNetworkCallback?.Invoke();
                }

                return Task.CompletedTask;
            });

            // Offline, the action never ran, so the result is a failure without an exception.
            return exception != null || noNetwork
                ? ExecutionResult.Failure(exception)
                : ExecutionResult.Success();
        }

        /// <summary>
        /// Catches only the listed exception types, runs the matching shared reaction and returns
        /// the exception. Anything else escapes to the caller of ExecuteWithNetworkRequiredAsync.
        /// </summary>
        private async Task<Exception> TryPerformNetworkOperation(Func<Task> action, bool ignoreServerError)
        {
            Exception exception = null;
            try
            {
                await action.Invoke();
            }
            catch (RequestRejectedDueToDateException ex)
            {
                _dateForbiddenCallback?.Invoke();
                exception = ex;
            }
            catch (RequestForbiddenException ex)
            {
                _requestUnauthorizedCallback?.Invoke();
                exception = ex;
            }
            catch (TooLowVersionException ex)
            {
                _tooLowVersionCallback?.Invoke();
                exception = ex;
            }
            catch (RestClientException ex)
            {
                // ignoreServerError only silences the callback; the exception is still returned,
                // so the result is a failure.
                if (!ignoreServerError)
                {
                    _serverErrorCallback?.Invoke();
                }

                exception = ex;
            }
            catch (RequestGoneException ex)
            {
                // The duplicate handling is awaited before the exception is returned, which is how
                // AppDuplicateCheckService sees RequestGoneException in the result.
                await _environmentIntegrityService.HandleEnvironmentIntegrityBreakAsync(EnvironmentIntegrityBreakType.DuplicateDetected);
                exception = ex;
            }

            return exception;
        }
    }

}
