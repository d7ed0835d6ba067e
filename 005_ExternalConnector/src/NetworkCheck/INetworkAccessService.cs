#pragma warning disable IDE0130 // Namespace does not match folder structure
namespace ExternalConnector.NetworkCheck
#pragma warning restore IDE0130 // Namespace does not match folder structure
{
    /// <summary>
    /// Defines the contract for network access service, providing abstractions for checking connectivity and handling no-network scenarios.
    /// </summary>
    public interface INetworkAccessService
    {
        /// <summary>
        /// Checks if the network is available.
        /// </summary>
        /// <returns><c>true</c> if the network is available; otherwise, <c>false</c>.</returns>
        Task<bool> IsNetworkAvailableAsync();

        /// <summary>
        /// Checks if the Wi-Fi connection is enabled.
        /// </summary>
        /// <returns><c>true</c> if Wi-Fi is enabled; otherwise, <c>false</c>.</returns>
        Task<bool> IsWifiEnabledAsync();

        /// <summary>
        /// Executes an network operation with an optional no network callback, if is defined this overrides the default no network callback.
        /// </summary>
        /// <param name="action">The operation to execute. Cannot be <c>null</c></param>
        /// <param name="ignoreError"><c>true</c> if the default <see cref="Configuration.Callbacks.NoNetworkCallback"/> should not be invoked; otherwise, <c>false</c>.</param>
        /// <param name="noNetworkCallback">A callback to invoke if the network is unavailable; otherwise, <c>null</c>.</param>
        /// <param name="successCallback">A callback to invoke on successful network operation execution; otherwise, <c>null</c>.</param>
        Task PerformNetworkOperationAsync(Func<Task> action, bool ignoreError = false, Func<Task>? noNetworkCallback = null, Func<Task>? successCallback = null);

        /// <summary>
        /// Retries the most recent network operation.
        /// </summary>
        /// <returns>A task that represents the asynchronous retry operation.</returns>
        Task RetryNetworkOperationAsync();

        /// <summary>
        /// Sets the application default no network callback.
        /// </summary>
        /// <param name="callback">The callback to execute if the network is unavailable.</param>
        void SetDefaultNoNetworkCallback(Func<Task> callback);

        /// <summary>
        /// Calls the event handler with the object that triggered the connectivity changed event.
        /// </summary>
        /// <param name="eventHandler">The event handler to register.</param>
        void AddConnectivityChangedEventHandler(EventHandler<ConnectivityChangedEventArgs> eventHandler);
    }
}
