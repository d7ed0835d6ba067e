/*
 * Each of the eleven lists holds the objects of one stored type: transactions, messages, JSON
 * service events, app events with their descriptions and localized descriptions, rides, stored and
 * ZSL configurations, status responses and simplified location events. None has an initializer, so
 * a list that is never assigned stays null.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Domain.Entities.OldVersion.Ios;

namespace veldeRen.Domain.Models.OldVersion.Database;

/// <summary>
/// Contents of the old iOS app's database, copied into lists for migration.
/// </summary>
[ExcludeFromCodeCoverage]
public class IosData
{
    public List<RealmAppTransaction> RealmAppTransactions { get; set; }

    public List<RealmMessage> RealmMessages { get; set; }

    public List<RealmJsonServiceEvent> RealmJsonServiceEvents { get; set; }

    public List<RealmAppEvent> RealmAppEvents { get; set; }

    public List<RealmAppEventDescription> RealmAppEventDescriptions { get; set; }

    public List<RealmRide> RealmRides { get; set; }

    public List<RealmStoredConfiguration> RealmStoredConfigurations { get; set; }

    public List<RealmStatusResponse> RealmStatusResponses { get; set; }

    public List<RealmStoredZslConfiguration> RealmStoredZslConfigurations { get; set; }

    public List<RealmSimplifiedLocationEvent> RealmSimplifiedLocationEvents { get; set; }

    public List<RealmAppEventLocalizedDescription> RealmAppEventLocalizedDescriptions { get; set; }
}
