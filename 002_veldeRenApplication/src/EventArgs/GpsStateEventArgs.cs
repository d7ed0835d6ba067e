/*
 * An event payload saying whether GPS is available, set once in the constructor.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Application.EventArgs;

[ExcludeFromCodeCoverage]
public class GpsStateEventArgs : System.EventArgs
{
    public bool IsGpsAvailable { get; }

    public GpsStateEventArgs(bool isGpsAvailable)
    {
        IsGpsAvailable = isGpsAvailable;
    }
}
