using System.Diagnostics.CodeAnalysis;
using veldeRen.Domain.Entities.OldVersion.Android;

namespace veldeRen.Domain.Models.OldVersion.Database;

/// <summary>
/// Contents of the old Android app's database, copied into lists for migration.
/// </summary>
[ExcludeFromCodeCoverage]
public class AndroidData
{
    public List<NotificationHistoryItemRealmModel> NotificationHistories { get; set; }

    public List<RideHistoryRealmModel> RideHistories { get; set; }

    public List<RideCacheRealmModel> RideCaches { get; set; }

    public List<RideConfigRealmModel> RideConfigs { get; set; }
}
