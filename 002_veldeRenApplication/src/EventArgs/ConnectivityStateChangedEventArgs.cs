/*
 * An immutable payload telling whether the internet is connected. Unlike the other event argument
 * types here, it does not derive from EventArgs.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Application.EventArgs;

[ExcludeFromCodeCoverage]
public class ConnectivityStateChangedEventArgs
{
    public bool IsInternetConnected { get; }

    public ConnectivityStateChangedEventArgs(bool isInternetConnected)
    {
        IsInternetConnected = isInternetConnected;
    }
}
