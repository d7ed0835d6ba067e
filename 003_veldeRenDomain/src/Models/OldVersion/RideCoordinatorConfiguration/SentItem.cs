/*
 * One SENT item of the old configuration: number, start and end timestamps and status as strings,
 * with its trailer, vehicle, delivery and loading address.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.OldVersion.RideCoordinatorConfiguration;

[ExcludeFromCodeCoverage]
public class SentItem
{
    public string SentNumber { get; set; }

    public string StartTimestamp { get; set; }

    public string EndTimestamp { get; set; }

    public string SentStatus { get; set; }

    public Trailer Trailer { get; set; }

    public Vehicle Vehicle { get; set; }

    public DeliveryAddress DeliveryAddress { get; set; }

    public LoadingAddress LoadingAddress { get; set; }
}
