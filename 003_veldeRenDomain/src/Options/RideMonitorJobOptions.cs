/*
 * Job identity and run interval in seconds, set once through the constructor; the private setters
 * block changes from outside the class.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Options;

[ExcludeFromCodeCoverage]
public class RideMonitorJobOptions
{
    public RideMonitorJobOptions(string jobIdentity, int timeIntervalInSeconds)
    {
        JobIdentity = jobIdentity;
        TimeIntervalInSeconds = timeIntervalInSeconds;
    }

    public string JobIdentity { get; private set; }

    public int TimeIntervalInSeconds { get; private set; }
}
