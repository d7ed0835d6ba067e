namespace ExternalConnector.Configuration
{
    /// <summary>
    /// Provides default callback implementations for UI and domain services.
    /// </summary>
    /// <remarks>
    /// These callbacks are made available so that generic subscribers can raise expected events without
    /// requiring explicit subscription for every instance. Use these defaults as a fallback when no specific
    /// callback is provided by the caller.
    /// </remarks>
    internal static class Callbacks
    {
        /// <summary>
        /// Provides a callback for handling scenarios where there is no network connection.
        /// </summary>
        /// <remarks>
        /// This callback is generally used by services to manage UI adjustments or status changes
        /// when network connectivity is unavailable.
        /// </remarks>
        internal static Func<Task>? NoNetworkCallback { get; set; }
    }
}
