namespace ExternalConnector.NetworkCheck
{
    /// <summary>
    /// Domain Service giving abstraction for network access.
    /// </summary>
    /// <remarks>
    /// This service is derived from the
    /// <a href="https://medium.com/geekculture/xamarin-forms-monitoring-internet-connectivity-without-plugins-3d47fc142eda">Xamarin.Forms - Monitoring Internet Connectivity Without Plugins</a>.
    /// </remarks>
    public sealed class NetworkAccessService : INetworkAccessService, IDisposable
    {
        /// <summary>
        /// Cached operation for RetryNetworkOperationAsync; shared by all callers of this instance.
        /// </summary>
        private Func<Task>? _action;
        private Func<Task>? _callback;
        private Func<Task>? _successCallback;

        private readonly HttpClient _httpClient;

        /// <summary>
        /// Initializes a new instance of the <see cref="NetworkAccessService"/> class.
        /// </summary>
#pragma warning disable IDE1006 // Naming Styles
        public NetworkAccessService() => _httpClient = new HttpClient();
#pragma warning restore IDE1006 // Naming Styles

        /// <inheritdoc />
        public Task<bool> IsNetworkAvailableAsync()
        {
            // The platform flag alone can report Internet behind a captive portal, so a real
            // request confirms reachability.
            return Connectivity.NetworkAccess == NetworkAccess.Internet
                ? IsInternetAccessAsync()
                : Task.FromResult(false);
        }

        /// <inheritdoc />
        public Task<bool> IsWifiEnabledAsync()
        {
            // Wi-Fi counts only when the internet is reachable; a Wi-Fi link without internet
            // yields false.
            return IsNetworkAvailableAsync()
                .ContinueWith(task => task.Result && Connectivity.ConnectionProfiles.Contains(ConnectionProfile.WiFi));
        }

        /// <inheritdoc />
#pragma warning disable AsyncFixer03 // Avoid fire & forget async void methods
        public async Task PerformNetworkOperationAsync([System.Diagnostics.CodeAnalysis.NotNull] Func<Task> action, bool ignoreError = false, Func<Task>? noNetworkCallback = null, Func<Task>? successCallback = null)
#pragma warning restore AsyncFixer03 // Avoid fire & forget async void methods
        {
            // Check if the device has internet access.
#pragma warning disable CA2007 // Consider calling ConfigureAwait on the awaited task
            if (!await IsNetworkAvailableAsync())
#pragma warning restore CA2007 // Consider calling ConfigureAwait on the awaited task
            {
                // If no network callback is defined, call the default callback.
                if (noNetworkCallback is null && !ignoreError)
                {
                    // Fire-and-forget: the default callback's task is discarded, so its exceptions
                    // are not observed and the operation is cached before it finishes.
                    _ = (Configuration.Callbacks.NoNetworkCallback?.Invoke());
                }
                // Otherwise, call the defined callback.
                else
                {
                    // Reached when a callback was supplied or ignoreError is true; with
                    // ignoreError and no callback, nothing is invoked.
                    _ = (noNetworkCallback?.Invoke());
                }

                // Cache method inputs for later usage.
                _action = action;
                // Only the latest offline operation is kept; a later offline call overwrites it,
                // and ignoreError is not cached, so a retry falls back to the default callback
                // when no callback was given.
                _callback = noNetworkCallback;
                _successCallback = successCallback;
            }
            else
            {
#pragma warning disable CA2007 // Consider calling ConfigureAwait on the awaited task
                // If the action throws, the cached operation is not cleared and the success
                // callback does not run.
                await action.Invoke();
#pragma warning restore CA2007 // Consider calling ConfigureAwait on the awaited task

                if (successCallback is not null)
                {
                    await successCallback.Invoke();
                }

                // Cleared only after the action and success callback complete, so a retry runs
                // once per successful pass.
                _action = null;
                _callback = null;
                _successCallback = null;
            }
        }

        /// <inheritdoc />
        public void SetDefaultNoNetworkCallback(Func<Task> callback) => Configuration.Callbacks.NoNetworkCallback = callback;

        /// <inheritdoc />
        public void AddConnectivityChangedEventHandler(EventHandler<ConnectivityChangedEventArgs> eventHandler) => Connectivity.ConnectivityChanged += eventHandler;

        /// <inheritdoc />
        public async Task RetryNetworkOperationAsync()
        {
            if (_action is not null)
            {
#pragma warning disable CA2007 // Consider calling ConfigureAwait on the awaited task
                // Re-enters the full check, so if still offline the same operation is cached again
                // and the fallback fires again.
                await PerformNetworkOperationAsync(_action, noNetworkCallback: _callback, successCallback: _successCallback);
#pragma warning restore CA2007 // Consider calling ConfigureAwait on the awaited task
            }
        }

        /// <summary>
        /// Determines whether the internet can actually be reached by requesting the configured probe address.
        /// </summary>
        /// <returns>
        /// A <see cref="Task{TResult}"/> containing <c>true</c> if the request succeeded; otherwise, <c>false</c>.
        /// </returns>
#pragma warning disable CA2007 // Consider calling ConfigureAwait on the awaited task
        private async Task<bool> IsInternetAccessAsync()
        {
            try
            {
                // Any thrown exception, including timeout or DNS failure, is treated as offline
                // below.
                var response = await _httpClient.GetAsync(Configuration.Settings.NetworkProbeAddress);
                return response.IsSuccessStatusCode;
            }
            catch
            {
                return false;
            }
        }
#pragma warning restore CA2007 // Consider calling ConfigureAwait on the awaited task

        /// <summary>
        /// Disposes the HttpClient instance.
        /// </summary>
        public void Dispose() => _httpClient.Dispose();
    }
}
