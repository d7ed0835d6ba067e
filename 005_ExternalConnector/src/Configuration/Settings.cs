namespace ExternalConnector.Configuration
{
    /// <summary>
    /// Settings the caller may give before building the connector.
    /// </summary>
    internal static class Settings
    {
        /// <summary>
        /// The address requested to confirm that the internet can actually be reached.
        /// </summary>
        internal static Uri NetworkProbeAddress { get; set; } = new("https://www.google.com");
    }
}
