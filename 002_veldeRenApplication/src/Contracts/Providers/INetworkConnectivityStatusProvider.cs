/*
 * Contract reporting whether the network is currently reachable.
 */
namespace veldeRen.Application.Contracts.Providers;

public interface INetworkConnectivityStatusProvider
{
    bool IsNetworkReachable();
}
