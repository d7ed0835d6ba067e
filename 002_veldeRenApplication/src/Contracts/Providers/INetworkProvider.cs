/*
 * Contract exposing internet connectivity, a connectivity change event, and a call to confirm that
 * the internet is connected.
 */
using veldeRen.Application.EventArgs;

namespace veldeRen.Application.Contracts.Providers;

public interface INetworkProvider
{
    event EventHandler<ConnectivityStateChangedEventArgs> ConnectivityStateChangedEvent;

    void ConfirmInternetIsConnected();

    bool IsInternetConnected { get; }
}
