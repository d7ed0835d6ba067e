/*
 * Ride history for one ride: duration, type, start date, its events and SENT summary lines.
 */
using System.Diagnostics.CodeAnalysis;

using veldeRen.Domain.Enums;

namespace veldeRen.Domain.Models.RideHistory;

[ExcludeFromCodeCoverage]
public class RideHistoryModel
{  
    public TimeSpan Duration { get; set; }

    public RideConfigurationType Type { get; set; }

    public DateTime StartDate { get; set; }

    public IList<RideHistoryEvent> RideHistoryEvents { get; init; } = new List<RideHistoryEvent>();

    /// <summary>
    /// Starts with empty AccountInfo and VehicleTolled so their fields can be set directly;
    /// MonitoringData is not created and stays null.
    /// </summary>
    public RideHistoryRideData RideHistoryGeneralRideData { get; set; } = new()
    {
        AccountInfo = new AccountInfo(),
        Vehicle = new VehicleTolled()
    };

    public IList<string> SelectedSentSummary { get; set; } = new List<string>();
}
