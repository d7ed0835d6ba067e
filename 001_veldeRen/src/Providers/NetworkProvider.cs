/*
 * Tracks internet access in a single flag. The flag is seeded from the current connectivity, then
 * updated by connectivity-change events or by an explicit confirmation. Every actual change raises
 * both PropertyChanged for bindings and ConnectivityStateChangedEvent for other listeners.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using veldeRen.Application.Contracts.Providers;
using veldeRen.Application.EventArgs;

namespace veldeRen.Providers;

/// <summary>
/// Follows the device connectivity and tells listeners (and bindings) when internet access comes
/// or goes.
/// </summary>
[ExcludeFromCodeCoverage]
public class NetworkProvider : INetworkProvider, INotifyPropertyChanged
{
    private bool _isInternetConnected;

    public NetworkProvider()
    {
        _isInternetConnected = Connectivity.Current.NetworkAccess == NetworkAccess.Internet;
        // Any access level other than Internet, such as ConstrainedInternet or Local, counts as
        // disconnected.
        Connectivity.Current.ConnectivityChanged += (_, args) => SetInternetConnected(args.NetworkAccess == NetworkAccess.Internet);
    }

    public event EventHandler<ConnectivityStateChangedEventArgs> ConnectivityStateChangedEvent;

    public event PropertyChangedEventHandler PropertyChanged;

    public bool IsInternetConnected => _isInternetConnected;

    /// <summary>
    /// Called when a request got through, whatever the connectivity reported.
    /// </summary>
    public void ConfirmInternetIsConnected() => SetInternetConnected(true);

    private void SetInternetConnected(bool isInternetConnected)
    {
        // Repeated reports of the same state are dropped, so listeners hear only transitions; for
        // example, true followed by true raises nothing.
        if (_isInternetConnected == isInternetConnected)
        {
            return;
        }

        // The field is set first, so handlers of both notifications read the new value.
        _isInternetConnected = isInternetConnected;
        OnPropertyChanged(nameof(IsInternetConnected));
        ConnectivityStateChangedEvent?.Invoke(this, new ConnectivityStateChangedEventArgs(isInternetConnected));
    }

    private void OnPropertyChanged([CallerMemberName] string propertyName = null) =>
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
}
