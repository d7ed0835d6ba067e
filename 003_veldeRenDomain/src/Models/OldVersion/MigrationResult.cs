/*
 * Collects the outcome of a migration run as pairs of a failure flag and the exception behind it.
 * There is one pair for each step: fetching old data, notification history, ride history, current
 * ride events, last used event id, current ride configuration and starting location.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.OldVersion;

[ExcludeFromCodeCoverage]
public class MigrationResult
{
    public bool FetchOldDataFailed { get; set; }

    /// <summary>
    /// Left null unless a caller assigns it, because nothing in this class links it to
    /// FetchOldDataFailed.
    /// </summary>
    public Exception FetchOldDataException { get; set; }

    public bool MigrateNotificationHistoryFailed { get; set; }

    public Exception MigrateNotificationHistoryException { get; set; }

    public bool MigrateRideHistoryFailed { get; set; }

    public Exception MigrateRideHistoryException { get; set; }

    public bool MigrateCurrentRideEventsFailed { get; set; }

    public Exception MigrateCurrentRideEventsException { get; set; }

    public bool MigrateLastUsedEventIdFailed { get; set; }

    public Exception MigrateLastUsedEventIdException { get; set; }

    public bool MigrateCurrentRideConfigurationFailed { get; set; }

    public Exception MigrateCurrentRideConfigurationException { get; set; }

    public bool MigrateStartingLocationFailed { get; set; }

    public Exception MigrateStartingLocationException { get; set; }
}
