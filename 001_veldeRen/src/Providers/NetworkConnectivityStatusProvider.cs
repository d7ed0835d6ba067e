/*
 * Decides in layers whether the internet is reachable: first MAUI's network access, then the
 * active Android network's capabilities, then a real HTTP request to a configured probe URL.
 * Because && short-circuits, each cheaper check must pass before the next one runs.
 */
using Android.Net;
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Providers;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Net.Http;

namespace veldeRen.Providers;

[ExcludeFromCodeCoverage]
public class NetworkConnectivityStatusProvider : INetworkConnectivityStatusProvider
{
    private const string NetworkProbeUrlKey = "NETWORK_PROBE_URL";
    private readonly IAppSettingsService _appSettingsService;

    public NetworkConnectivityStatusProvider(IAppSettingsService appSettingsService)
    {
        _appSettingsService = appSettingsService;
    }

    public bool IsNetworkReachable()
    {
        if (Connectivity.NetworkAccess != Microsoft.Maui.Networking.NetworkAccess.Internet)
        {
            return false;
        }

        var connectivityManager =
            global::Android.App.Application.Context.GetSystemService(global::Android.Content.Context.ConnectivityService) as
                ConnectivityManager;

        NetworkCapabilities networkCapabilities =
            connectivityManager?.GetNetworkCapabilities(connectivityManager.ActiveNetwork);
        
        // No ConnectivityManager or no active network leaves the capabilities null, which counts
        // as unreachable.
        if (networkCapabilities == null)
        {
            return false;
        }

        var connectedToInternet = networkCapabilities.HasCapability(NetCapability.Internet);
        var connectedToValidated = networkCapabilities.HasCapability(NetCapability.Validated);
        // A missing ActiveNetworkInfo is treated as connected, so only an explicit not-connected
        // state fails this check.
        bool isCurrentConnection = connectivityManager.ActiveNetworkInfo?.IsConnectedOrConnecting ?? true;

        return connectedToInternet && connectedToValidated && isCurrentConnection && CanReachOutsideWorld();
    }

    private bool CanReachOutsideWorld()
    {
        try
        {
            using HttpClient httpClient = new HttpClient();
            httpClient.Timeout = TimeSpan.FromSeconds(15);
            // Blocks on .Result for up to 15 seconds. Any response counts as reachable, whatever
            // its status code, while a timeout or any exception returns false.
            var result = httpClient.GetAsync(new System.Uri(_appSettingsService.GetConfigValue(NetworkProbeUrlKey))).Result;
        }
        catch
        {
            return false;
        }

        return true;
    }
}
