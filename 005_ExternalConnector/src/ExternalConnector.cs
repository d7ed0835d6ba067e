using System;
using System.Threading.Tasks;
using ExternalConnector.Configuration;
using ExternalConnector.NetworkCheck;
using Microsoft.Extensions.DependencyInjection;

namespace ExternalConnector;

/// <summary>
/// Main entry point for managing network connectivity from external links. 
/// </summary>
public class ExternalConnector
{
    private static ExternalConnector? _instance;

    /// <summary>
    /// Private so callers must go through Instance.
    /// </summary>
    private ExternalConnector()
    {
    }

    /// <summary>
    /// Singleton instance
    /// </summary>
    public static ExternalConnector Instance => _instance ??= new ExternalConnector();

    /// <summary>
    /// Add default callback to run when there is no network connectivity
    /// </summary>
    public ExternalConnector AddDefaultNoNetworkCallback(Func<Task> callback)
    {
        Callbacks.NoNetworkCallback = callback;
        // Returning this lets setup calls chain before Build.
        return this;
    }

    /// <summary>
    /// Set the address requested to confirm internet access
    /// </summary>
    public ExternalConnector SetNetworkProbeAddress(Uri address)
    {
        Settings.NetworkProbeAddress = address;
        return this;
    }

    /// <summary>
    /// Build external the connector
    /// </summary>
    public void Build(IServiceCollection services)
    {
        // Registered as a singleton, so one NetworkAccessService is shared for the container's
        // lifetime.
        services.AddSingleton<INetworkAccessService, NetworkAccessService>();
    }
}
