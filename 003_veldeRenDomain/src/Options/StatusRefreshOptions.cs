/*
 * Identity and interval in seconds for a status refresh job, copied unchanged from the constructor
 * and read-only outside the class.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Options;

[ExcludeFromCodeCoverage]
public class StatusRefreshOptions
{
    public StatusRefreshOptions(string jobIdentity, int timeIntervalInSeconds)
    {
        JobIdentity = jobIdentity;
        TimeIntervalInSeconds = timeIntervalInSeconds;
    }

    public string JobIdentity { get; private set; }

    public int TimeIntervalInSeconds { get; private set; }
}
