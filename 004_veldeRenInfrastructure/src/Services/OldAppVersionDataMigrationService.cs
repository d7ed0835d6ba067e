/*
 * Moves data left by an earlier version of the app into the current repositories and settings,
 * with one path for an iOS store and one for an Android store. Each path first adjusts a few
 * settings. It then loads the old data through the data provider, using the database file name,
 * the encryption key and, for iOS, the schema version. If that load throws, it returns early with
 * FetchOldDataFailed set. After that, notification history, ride history, cached ride events, ride
 * configs, the current ride configuration and, for iOS, the starting location are migrated in
 * separate try blocks, so a failure in one is recorded in MigrationResult and the later steps
 * still run. The loaded iOS data is cached in a field shared by the registration check and the iOS
 * migration, so whichever runs first does the load.
 */
using System.Globalization;
using System.Text;
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.Contracts.Persistence;
using veldeRen.Application.Contracts.Persistence.OldVersionDb;
using veldeRen.Application.Extensions;
using veldeRen.Domain.Converters.Json;
using veldeRen.Domain.Entities;
using veldeRen.Domain.Enums;
using veldeRen.Domain.Models.Location;
using veldeRen.Domain.Models.Notifications;
using veldeRen.Domain.Models.OldVersion;
using veldeRen.Domain.Models.OldVersion.Database;
using veldeRen.Domain.Models.OldVersion.RideCoordinatorConfiguration;
using veldeRen.Domain.Models.RideConfiguration;
using veldeRen.Domain.Models.RideHistory;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BalanceInfo = veldeRen.Domain.Models.OldVersion.RideCoordinatorConfiguration.BalanceInfo;
using BillingAccount = veldeRen.Domain.Models.OldVersion.RideCoordinatorConfiguration.BillingAccount;
using DeliveryAddress = veldeRen.Domain.Models.OldVersion.RideCoordinatorConfiguration.DeliveryAddress;
using Geolocator = veldeRen.Domain.Models.OldVersion.RideCoordinatorConfiguration.Geolocator;
using LoadingAddress = veldeRen.Domain.Models.OldVersion.RideCoordinatorConfiguration.LoadingAddress;
using Recharge = veldeRen.Domain.Models.OldVersion.RideCoordinatorConfiguration.Recharge;
using SentItem = veldeRen.Domain.Models.OldVersion.RideCoordinatorConfiguration.SentItem;
using SentList = veldeRen.Domain.Models.RideConfiguration.SentList;
using Trailer = veldeRen.Domain.Models.OldVersion.RideCoordinatorConfiguration.Trailer;
using Vehicle = veldeRen.Domain.Models.OldVersion.RideCoordinatorConfiguration.Vehicle;

namespace veldeRen.Infrastructure.Services;

/// <summary>
/// Apart from the cached iOS data it keeps no state between calls; each migration method builds a
/// fresh MigrationResult whose flags and exceptions tell which steps failed.
/// </summary>
public class OldAppVersionDataMigrationService : IOldAppVersionDataMigrationService
{
    /// <summary>
    /// Numeric codes as stored in the old iOS event records. NotificationType picks whether an
    /// event is a notification (2) or ride history (1), and Type picks the kind of ride history
    /// event. They must match the stored values exactly, since events with other codes are filtered
    /// out or mapped to Unknown.
    /// </summary>
    const int IosRealmAppEventNotificationTypeNotification = 2;
    const int IosRealmAppEventNotificationTypeRideHistory = 1;
    const int IosRideHistoryTypeVehicleSelected = 2;
    const int IosRealmAppEventTypeStart = 0;
    const int IosRealmAppEventTypeStop = 1;
    const int IosRealmAppEventTypeSentStart = 3;
    const int IosRealmAppEventTypeSentCancel = 4;
    const int IosRealmAppEventTypeSentStop = 5;
    /// <summary>
    /// Notification type codes of the old Android store; MapAndroidNotificationType folds them into
    /// two new types, Info for 0, 2 and 4 and Critical for 1 and 3.
    /// </summary>
    const int AndroidNotificationTypeInfo = 0;
    const int AndroidNotificationTypeCritical = 1;
    const int AndroidNotificationTypeGood = 2;
    const int AndroidNotificationTypeBad = 3;
    const int AndroidNotificationTypeCrm = 4;
    /// <summary>
    /// String values written into migrated JSON or compared against old data; comparisons with ==
    /// are ordinal and case-sensitive, so an old value of "True" or "sent" does not match.
    /// </summary>
    const string Sent = "SENT";
    const string Tolled = "TOLLED";
    const string Mobile = "mobile";
    const string True = "true";
    const string False = "false";
    /// <summary>
    /// Title resource key that marks an iOS start or stop event as a tolled ride; any other title
    /// key on those events is treated as a sent ride.
    /// </summary>
    const string RideHistoryTollRideHeader = "ride_history_toll_ride_header";
    private readonly IOldAppVersionDataProvider _oldAppVersionDataProvider;
    private readonly INotificationHistoryRepository _notificationHistoryRepository;
    private readonly IRideDataRepository _rideDataRepository;
    private readonly IRideHistoryRepository _rideHistoryRepository;
    private readonly IRideConfigRepository _rideConfigRepository;
    private readonly IRepositorySchemaService _repositorySchemaService;
    private readonly IRepositoryEncryptionService _databaseEncryptionKeyService;
    private readonly IOptionalDatabaseFileNameService _optionalDatabaseFileNameService;
    private readonly ISettings _settings;
    private readonly Application.Contracts.Providers.ISerializationProvider _serializationProvider;
    private readonly ILanguageService _languageService;
    /// <summary>
    /// Old iOS data, loaded once on first need and then reused by both IsIosAppRegisteredAsync and
    /// MigrateIosDataAsync. It stays null after a failed load, so the next call tries to load
    /// again.
    /// </summary>
    private IosData? _iosOldAppData;

    /// <summary>
    /// Only stores the injected services; none of them is called until one of the public methods
    /// runs.
    /// </summary>
    public OldAppVersionDataMigrationService(
        IOldAppVersionDataProvider oldAppVersionDataProvider,
        INotificationHistoryRepository notificationHistoryRepository,
        IRideDataRepository rideDataRepository,
        IRideHistoryRepository rideHistoryRepository,
        IRideConfigRepository rideConfigRepository,
        IRepositorySchemaService repositorySchemaService,
        IRepositoryEncryptionService databaseEncryptionKeyService,
        IOptionalDatabaseFileNameService optionalDatabaseFileNameService,
        ISettings settings,
        Application.Contracts.Providers.ISerializationProvider serializationProvider,
        ILanguageService languageService)
    {
        _oldAppVersionDataProvider = oldAppVersionDataProvider;
        _notificationHistoryRepository = notificationHistoryRepository;
        _rideDataRepository = rideDataRepository;
        _rideHistoryRepository = rideHistoryRepository;
        _rideConfigRepository = rideConfigRepository;
        _repositorySchemaService = repositorySchemaService;
        _databaseEncryptionKeyService = databaseEncryptionKeyService;
        _optionalDatabaseFileNameService = optionalDatabaseFileNameService;
        _settings = settings;
        _serializationProvider = serializationProvider;
        _languageService = languageService;
    }

    /// <summary>
    /// Reports whether the old iOS store holds a transaction with Id "registering" whose State is
    /// 2. A missing transaction list, no such record, another state or any exception during the
    /// load all give false, so the result does not tell a load failure from an app that was never
    /// registered.
    /// </summary>
    public async Task<bool> IsIosAppRegisteredAsync()
    {
        try
        {
            // ??= loads only when nothing is cached yet; a successful load here is reused by a
            // later MigrateIosDataAsync call.
            _iosOldAppData ??= await _oldAppVersionDataProvider
                .GetIosOldVersionDataAsync(
                    _optionalDatabaseFileNameService.GetDatabaseFileName(),
                    _databaseEncryptionKeyService.GetEncryptionKey(),
                    _repositorySchemaService.GetVersion());

            var registeringRecord = _iosOldAppData.RealmAppTransactions?
                .FirstOrDefault(q => q.Id == "registering");

            return registeringRecord != null && registeringRecord.State == 2;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Runs the iOS steps in a fixed order: settings, fetch, notifications, ride history, cached
    /// ride events, ride configs, ride configuration and starting location. Only the fetch step can
    /// stop the run; every other failure sets its own flag and exception on the result.
    /// </summary>
    public async Task<MigrationResult> MigrateIosDataAsync()
    {
        // Runs before the fetch, so the settings change happens even when the old data cannot be
        // loaded. It inverts SkipDriverWarning, so calling this method twice restores the earlier
        // value.
        MigrateSettings(true);
        var result = new MigrationResult();

        try
        {
            _iosOldAppData ??= await _oldAppVersionDataProvider
                .GetIosOldVersionDataAsync(
                    _optionalDatabaseFileNameService.GetDatabaseFileName(),
                    _databaseEncryptionKeyService.GetEncryptionKey(),
                    _repositorySchemaService.GetVersion());
        }
        catch (Exception ex)
        {
            result.FetchOldDataException = ex;
            result.FetchOldDataFailed = true;
            //No need to continue with migration
            return result;
        }

        try
        {
            // Only events whose NotificationType is 2 become notification history. Severity is
            // cast directly to NotificationType, so the old severity numbers must line up with
            // that enum's values. The timestamp is the event date converted to local time first,
            // and message and additional content are stored as serialized JSON strings.
            var notificationHistories = _iosOldAppData.RealmAppEvents
                .Where(x => x.NotificationType == IosRealmAppEventNotificationTypeNotification)
                .Select(x => new NotificationHistory(
                    (NotificationType)x.Severity,
                    MapIosResourceName(x.Title?.Key),
                    MapIosResourceName(x.Subtitle?.Key),
                    x.Date.DateTime.ToLocalTime().ToTimeStamp(),
                    _serializationProvider.Serialize(MapIosNotificationMessage(x)),
                    _serializationProvider.Serialize(MapIosNotificationAdditionalContent(x)),
                    x.EventId,
                    x.Confirmed))
                .ToList();

            // The whole list is built by ToList before AddMany, so one event that throws while
            // mapping fails the entire notification step and nothing from it is added.
            _notificationHistoryRepository.AddMany(notificationHistories);
        }
        catch (Exception ex)
        {
            result.MigrateNotificationHistoryException = ex;
            result.MigrateNotificationHistoryFailed = true;
        }

        try
        {
            // Events with NotificationType 1 are ride history, but Type 2 is left out here;
            // MapIosHistoryItemType has no case for 2, so without this filter such events would
            // map to Unknown.
            var rideHistories = _iosOldAppData.RealmAppEvents
                .Where(x => x.NotificationType == IosRealmAppEventNotificationTypeRideHistory && x.Type != IosRideHistoryTypeVehicleSelected)
                .Select(x =>
                {
                    // Stays an empty string when the event has no payload of its own, such as
                    // vehicle selection or quality events, for which
                    // MapIosRideHistoryAdditionalRideData returns null.
                    var rideData = string.Empty;
                    // The description is matched by AppEventId against the event's Id and only the
                    // first match is used; a missing description list or no match leaves it null,
                    // which the mapper handles through null-conditional access.
                    var description = _iosOldAppData.RealmAppEventDescriptions?.FirstOrDefault(eventDescription => eventDescription.AppEventId == x.Id);
                    var additionalRideData = MapIosRideHistoryAdditionalRideData(x, description);
                    // The type pattern also rejects null, so only the three ride history payload
                    // shapes are serialized.
                    if (additionalRideData is RideHistoryRideData or RideHistoryRideSentData or RideHistorySpecificSentData)
                    {
                        rideData = _serializationProvider.Serialize(additionalRideData);
                    }

                    // The timestamp is local wall-clock time measured from the Unix epoch as if it
                    // were UTC, so it carries the device's UTC offset. For example, an event at
                    // 10:00 UTC on a device at UTC+2 is read as 12:00, which is 7,200,000 ms later
                    // than the true instant.
                    return new RideHistory(
                        (long)(x.Date.DateTime.ToLocalTime() - DateTime.UnixEpoch).TotalMilliseconds,
                        MapIosHistoryItemType(x),
                        rideData);
                })
                .ToList();

            _rideHistoryRepository.AddMany(rideHistories);
        }
        catch (Exception ex)
        {
            result.MigrateRideHistoryException = ex;
            result.MigrateRideHistoryFailed = true;
        }

        try
        {
            // Each simplified location event carries its JSON payload as bytes; the payload is
            // stored unchanged and only its type and eventType fields are read to classify the
            // record.
            var rideCaches = _iosOldAppData.RealmSimplifiedLocationEvents
                .Select(x =>
                {
                    var payload = Encoding.Default.GetString(x.Json);
                    // Reads just the two fields of IosEventBasicData; the type field goes through
                    // ServiceTypeConverter to become a ServiceType.
                    var eventBasicData = _serializationProvider.Deserialize<IosEventBasicData>(payload);

                    // FixTime in milliseconds is multiplied by 1000, so the stored value is on a
                    // microsecond scale: 1,700,000,000,000 ms becomes 1,700,000,000,000,000. Every
                    // migrated iOS event is marked as having a location, and TargetSystem is cast
                    // straight to TargetSystemType.
                    return new RideData(
                        x.FixTime.ToUnixTimeMilliseconds() * 1000,
                        MapIosRideDataType(eventBasicData.EventType),
                        eventBasicData.Type,
                        payload, true, (TargetSystemType)x.TargetSystem);
                })
                .ToList();

            _rideDataRepository.AddMany(rideCaches);
        }
        catch (Exception ex)
        {
            result.MigrateCurrentRideEventsException = ex;
            result.MigrateCurrentRideEventsFailed = true;
        }

        try
        {
            // Two configs are built from the ids held in settings rather than from old iOS
            // records: the tolled one with Sent false and the sent one with Sent true. If the
            // first add throws, the second is not attempted.
            await _rideConfigRepository.AddAsync(new RideConfig(_settings.TolledDataId, false));
            await _rideConfigRepository.AddAsync(new RideConfig(_settings.SentDataId, true));
        }
        catch (Exception ex)
        {
            result.MigrateLastUsedEventIdException = ex;
            result.MigrateLastUsedEventIdFailed = true;
        }

        try
        {
            // Returns null when the old store has no stored configuration, and the setting is then
            // left as it was. Building it also writes RideStartTimestamp to settings, and that
            // write stays even if serializing here then fails.
            var rideConfiguration = CreateRideConfiguration(_iosOldAppData);
            if (rideConfiguration is not null)
            {
                _settings.RideCoordinatorConfiguration = _serializationProvider.Serialize(rideConfiguration);
            }
        }
        catch (Exception ex)
        {
            result.MigrateCurrentRideConfigurationException = ex;
            result.MigrateCurrentRideConfigurationFailed = true;
        }

        try
        {
            // Built from the first recorded ride; with no ride or no start location the
            // StartingLocation setting is not touched.
            var startingLocation = CreateStartingLocation(_iosOldAppData);
            if (startingLocation is not null)
            {
                _settings.StartingLocation = _serializationProvider.Serialize(startingLocation);
            }
        }
        catch (Exception ex)
        {
            result.MigrateStartingLocationException = ex;
            result.MigrateStartingLocationFailed = true;
        }

        return result;
    }

    /// <summary>
    /// Android counterpart of MigrateIosDataAsync. The old data is loaded without a schema version
    /// and is not cached, so each call loads it again. Unlike iOS, the ride configuration comes
    /// from the existing RideCoordinatorConfiguration setting in the old JSON shape, which is
    /// converted in place.
    /// </summary>
    public async Task<MigrationResult> MigrateAndroidDataAsync()
    {
        // With the default argument MigrateSettings changes nothing, since all of its setting
        // changes sit inside the iOS branch.
        MigrateSettings();
        var result = new MigrationResult();

        AndroidData oldAppData;
        try
        {
            oldAppData = await _oldAppVersionDataProvider
                .GetAndroidOldVersionDataAsync(
                    _optionalDatabaseFileNameService.GetDatabaseFileName(),
                    _databaseEncryptionKeyService.GetEncryptionKey());
        }
        catch (Exception ex)
        {
            result.FetchOldDataException = ex;
            result.FetchOldDataFailed = true;
            //No need to continue with migration
            return result;
        }

        try
        {
            // Every old Android notification is migrated and marked as confirmed. Payload and
            // extra content value are stored as they are, title and content resource names are
            // remapped, and the stored timestamp is divided by 1000 to turn milliseconds into
            // seconds.
            var notificationHistories = oldAppData.NotificationHistories
                .Select(x => new NotificationHistory(
                    MapAndroidNotificationType(x),
                    MapAndroidResourceName(x.TitleResource),
                    MapAndroidResourceName(x.ContentResource),
                    x.Timestamp / TimeSpan.MillisecondsPerSecond,
                    x.PayloadJson,
                    x.ContentExtraValue,
                    x.MessageId, true))
                .ToList();
            _notificationHistoryRepository.AddMany(notificationHistories);
        }
        catch (Exception ex)
        {
            result.MigrateNotificationHistoryException = ex;
            result.MigrateNotificationHistoryFailed = true;
        }

        try
        {
            // Select is lazy, so the mapping, including the JSON read of AdditionalData for ride
            // start and end types, runs while AddMany enumerates, and an exception there still
            // reaches this catch. AdditionalData itself is passed through unchanged as the ride
            // data.
            var rideHistories = oldAppData.RideHistories
                .Select(x =>
                {
                    // Turns the UTC millisecond timestamp into local wall-clock time and measures
                    // that from the epoch as if it were UTC, matching the iOS path. For example, 0
                    // ms on a device at UTC+1 becomes 3,600,000.
                    var milliseconds = (DateTime.UnixEpoch
                                            .AddMilliseconds(x.Timestamp)
                                            .ToLocalTime() - DateTime.UnixEpoch).TotalMilliseconds;

                    return new RideHistory((long)milliseconds, MapAndroidHistoryItemType(x), x.AdditionalData);
                });
            _rideHistoryRepository.AddMany(rideHistories);
        }
        catch (Exception ex)
        {
            result.MigrateRideHistoryException = ex;
            result.MigrateRideHistoryFailed = true;
        }

        try
        {
            // Cached ride events are copied field by field, with the type, service and target ids
            // cast directly to their enums and the timestamp kept on whatever scale the old store
            // used. As above, the mapping runs lazily inside AddMany.
            var rideCaches = oldAppData.RideCaches
                .Select(x => new RideData(x.Timestamp, (RideDataType)x.TypeId, (ServiceType)x.ServiceTypeId, x.Payload, x.WithLocation, (TargetSystemType)x.TargetSystem));
            _rideDataRepository.AddMany(rideCaches);
        }
        catch (Exception ex)
        {
            result.MigrateCurrentRideEventsException = ex;
            result.MigrateCurrentRideEventsFailed = true;
        }

        try
        {
            // Each old config is added and awaited in order; if an add throws, the configs already
            // added stay and the rest are skipped.
            var rideConfigs = oldAppData.RideConfigs.Select(x => new RideConfig(x.LastUsedSpoeKasId, x.Sent));
            foreach (var rideConfig in rideConfigs)
            {
                await _rideConfigRepository.AddAsync(rideConfig);
            }
        }
        catch (Exception ex)
        {
            result.MigrateLastUsedEventIdException = ex;
            result.MigrateLastUsedEventIdFailed = true;
        }

        // The setting is expected to hold the old Android JSON shape. When it is empty there is no
        // ride to convert, and the method returns without touching RideStartTimestamp.
        var rideCoordinatorConfigurationJson = _settings.RideCoordinatorConfiguration;
        if (string.IsNullOrEmpty(rideCoordinatorConfigurationJson))
        {
            return result;
        }

        try
        {
            // On success the setting is overwritten with the new shape, so the old JSON in it is
            // replaced.
            var androidRideCoordinatorConfiguration = _serializationProvider
                .Deserialize<Domain.Models.OldVersion.RideCoordinatorConfiguration.RideCoordinatorConfiguration>(rideCoordinatorConfigurationJson);
            var rideConfiguration = CreateRideConfiguration(androidRideCoordinatorConfiguration);
            _settings.RideCoordinatorConfiguration = _serializationProvider.Serialize(rideConfiguration);

            // RideStartTimestamp is expected as a millisecond count and is rewritten as local time
            // in "yyyy-MM-dd HH:mm:ss" with invariant culture; for example "0" on a UTC device
            // becomes "1970-01-01 00:00:00". An unparsable value stays unchanged, and this step
            // runs only when the configuration conversion above succeeded.
            var rideStartTimestampMilliseconds = _settings.RideStartTimestamp;
            if (!string.IsNullOrEmpty(rideStartTimestampMilliseconds) && long.TryParse(rideStartTimestampMilliseconds, out var rideStartTimestamp))
            {
                var localDateTime = DateTimeOffset.FromUnixTimeMilliseconds(rideStartTimestamp).LocalDateTime;
                _settings.RideStartTimestamp = localDateTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            }
        }
        catch (Exception ex)
        {
            result.MigrateCurrentRideConfigurationException = ex;
            result.MigrateCurrentRideConfigurationFailed = true;
        }

        return result;
    }

    /// <summary>
    /// Uses the first ride in the store. StartedAt becomes epoch milliseconds of the true instant,
    /// unlike the history timestamps, which include the local offset.
    /// </summary>
    private StartingLocation? CreateStartingLocation(IosData iosData)
    {
        var realmRide = iosData.RealmRides?.FirstOrDefault();
        if (realmRide?.StartLocation is null)
        {
            return null;
        }

        return new StartingLocation
        {
            Longitude = realmRide.StartLocation.Longitude,
            Latitude = realmRide.StartLocation.Latitude,
            Time = realmRide.StartedAt.ToUnixTimeMilliseconds()
        };
    }

    /// <summary>
    /// Builds the new ride configuration from the first stored configuration and the first ride,
    /// always marking it as during a ride. The ride type depends on whether a vehicle id and any
    /// sent groups are present; CreateVehicle and CreateSentConfig then fill in the vehicle and
    /// sent items.
    /// </summary>
    private RideConfiguration? CreateRideConfiguration(IosData iosData)
    {
        var realmStoredConfiguration = iosData.RealmStoredConfigurations?.FirstOrDefault();
        if (realmStoredConfiguration is null)
        {
            return null;
        }

        var result = new RideConfiguration
        {
            DuringRide = true,
        };

        var realmRide = iosData.RealmRides?.FirstOrDefault();
        // Vehicle details come from the first cached status response. With none, an empty list is
        // used, so CreateVehicle finds no match and leaves Vehicle unset.
        var cachedVehicles = iosData.RealmStatusResponses?.FirstOrDefault()?.RawVehicles
                             ?? new List<Domain.Entities.OldVersion.Ios.RealmVehicle>();

        // Type 0 needs a vehicle id and no sent groups, and type 1 needs sent groups and no
        // vehicle id; any other combination, including neither, gives type 2. SENTConfig is
        // created only for types 1 and 2, and CreateSentConfig adds only when groups exist, so
        // type 0 never touches it.
        if (realmStoredConfiguration.RawVehicleId.HasValue
            && (realmStoredConfiguration.RawSentListGroups == null || realmStoredConfiguration.RawSentListGroups.Count == 0))
        {
            //Only vehicle with category set, but no sent selected, type is tolled
            result.Type = 0;
        }
        else if (!realmStoredConfiguration.RawVehicleId.HasValue
                 && realmStoredConfiguration.RawSentListGroups is { Count: > 0 })
        {
            //Only sent selected, but no vehicle with category set, type is sent
            result.Type = 1;
            result.SENTConfig = new SENTConfig { SentList = new List<SentList>() };
        }
        else
        {
            //Both vehicle with category set and sent selected, type is mix
            result.Type = 2;
            result.SENTConfig = new SENTConfig { SentList = new List<SentList>() };
        }

        // Without a ride the timestamp is 0 and RideStartTimestamp below is set to null.
        result.Timestamp = realmRide?.StartedAt.ToUnixTimeMilliseconds() ?? 0;
        // Writes a setting as a side effect of building the configuration. The start time is
        // stored as local time in "yyyy-MM-dd HH:mm:ss" with invariant culture, the same format
        // the Android path produces.
        _settings.RideStartTimestamp = realmRide?.StartedAt.LocalDateTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        result.WeightCategoryIncreased = realmStoredConfiguration.WeightCategoryExceeded;
        CreateVehicle(realmStoredConfiguration, cachedVehicles, result);
        CreateSentConfig(realmStoredConfiguration, result);

        return result;
    }

    /// <summary>
    /// Copies the selected vehicle into the result when its id is set and found among the cached
    /// vehicles; otherwise the result has no vehicle. The billing account is copied only when
    /// present, and within it the balance and the recharge each only when present.
    /// </summary>
    private void CreateVehicle(Domain.Entities.OldVersion.Ios.RealmStoredConfiguration configuration, IList<Domain.Entities.OldVersion.Ios.RealmVehicle> vehicles, RideConfiguration result)
    {
        if (!configuration.RawVehicleId.HasValue)
        {
            return;
        }

        var vehicle = vehicles.FirstOrDefault(x => x.Id == configuration.RawVehicleId);
        if (vehicle is null)
        {
            return;
        }

        result.Vehicle = new Domain.Models.RideConfiguration.Vehicle
        {
            Brand = vehicle.Brand,
            CategoryCanBeIncreased = vehicle.CategoryCanBeIncreased,
            Category = vehicle.Category,
            EmissionClass = vehicle.EmissionClass,
            Id = vehicle.Id,
            LicensePlateNumber = vehicle.LicensePlateNumber,
            LowTopUpFlag = vehicle.LowTopUpFlag,
            Model = vehicle.Model,
            TollCategoryIncreaseFlag = vehicle.TollCategoryIncreaseFlag,
            ZslBusinessIdList = vehicle.RawZslBusinessIdList.ToList(),
            ZslIsPrimaryGeolocator = vehicle.ZslIsPrimaryGeolocator
        };

        if (vehicle.BillingAccount is null)
        {
            return;
        }

        var billingAccount = vehicle.BillingAccount;
        result.Vehicle.BillingAccount = new Domain.Models.RideConfiguration.BillingAccount
        {
            Alias = billingAccount.Alias,
            Id = billingAccount.Id,
            Type = billingAccount.Type
        };

        // The balance's update time becomes epoch milliseconds, and its value is taken as stored.
        if (billingAccount.Balance is not null)
        {
            var balance = billingAccount.Balance;
            result.Vehicle.BillingAccount.BalanceInfo = new Domain.Models.RideConfiguration.BalanceInfo
            {
                IsInitialized = balance.IsInitialized,
                Priority = balance.Priority,
                UpdateAtTimestamp = balance.UpdateAt.ToUnixTimeMilliseconds(),
                Value = balance.RealmBalanceValue
            };
        }

        if (billingAccount.Recharge is not null)
        {
            var recharge = billingAccount.Recharge;
            result.Vehicle.BillingAccount.Recharge = new Domain.Models.RideConfiguration.Recharge
            {
                Hint = recharge.RawHints.ToList(),
                MaxAmount = recharge.MaxAmount,
                MinAmount = recharge.MinAmount
            };
        }
    }

    /// <summary>
    /// Turns each stored sent group into a SentList in the same order, converting items with the
    /// iOS CreateSentItem overload; a group with no items still gets an empty list. It relies on
    /// CreateRideConfiguration having created SENTConfig, which it does whenever groups exist.
    /// </summary>
    private void CreateSentConfig(Domain.Entities.OldVersion.Ios.RealmStoredConfiguration configuration, RideConfiguration result)
    {
        if (configuration.RawSentListGroups is not { Count: > 0 })
        {
            return;
        }

        foreach (var sentList in configuration.RawSentListGroups)
        {
            var sentGroup = new SentList
            {
                Name = sentList.Name,
                Items = new List<Domain.Models.RideConfiguration.SentItem>()
            };

            if (sentList.RawItems is { Count: > 0 })
            {
                foreach (var item in sentList.RawItems)
                {
                    sentGroup.Items.Add(CreateSentItem(item));
                }
            }

            result.SENTConfig.SentList.Add(sentGroup);
        }
    }

    private veldeRen.Domain.Models.RideConfiguration.RideConfiguration CreateRideConfiguration(Domain.Models.OldVersion.RideCoordinatorConfiguration.RideCoordinatorConfiguration rideCoordinatorConfiguration)
    {
        var result = new veldeRen.Domain.Models.RideConfiguration.RideConfiguration();

        // DuringRide is set only when the old value is exactly "true"; otherwise it keeps the
        // value a new RideConfiguration starts with.
        if (rideCoordinatorConfiguration.DuringRide == True)
        {
            result.DuringRide = true;
        }

        // The type follows which of the tolled and sent sections are present, by the same rules as
        // iOS: tolled only gives 0, sent only gives 1, and anything else, including neither, gives
        // 2 with an empty SENTConfig. The sent item methods add only when SentConfiguration
        // exists, which is never the case for type 0, so SENTConfig is always set when they add.
        if (rideCoordinatorConfiguration.TolledConfiguration != null
            && rideCoordinatorConfiguration.SentConfiguration == null)
        {
            //Only vehicle with category set, but no sent selected, type is tolled
            result.Type = 0;
        }
        else if (rideCoordinatorConfiguration.TolledConfiguration == null
                 && rideCoordinatorConfiguration.SentConfiguration != null)
        {
            //Only sent selected, but no vehicle with category set, type is sent
            result.Type = 1;
            result.SENTConfig = new Domain.Models.RideConfiguration.SENTConfig { SentList = new List<Domain.Models.RideConfiguration.SentList>() };
        }
        else
        {
            //Both vehicle with category set and sent selected, type is mix
            result.Type = 2;
            result.SENTConfig = new Domain.Models.RideConfiguration.SENTConfig { SentList = new List<Domain.Models.RideConfiguration.SentList>() };
        }

        // UniqueTimestamp is parsed as a long; a missing or non-numeric value yields 0.
        result.Timestamp = ToLong(rideCoordinatorConfiguration.UniqueTimestamp);
        // False when there is no tolled section or when the flag is anything but "true".
        result.WeightCategoryIncreased = rideCoordinatorConfiguration.TolledConfiguration?.TrailerUsedAndCategoryWillBeIncreased == True;
        CreateVehicle(rideCoordinatorConfiguration, result);
        CreateAvailableSentItems(rideCoordinatorConfiguration, result);
        CreateSelectedSentItems(rideCoordinatorConfiguration, result);
        CreateFinishedSentItems(rideCoordinatorConfiguration, result);

        return result;
    }

    /// <summary>
    /// Copies the vehicle from the tolled section only, so a sent-only configuration gets no
    /// vehicle here. Id and Category become 0 when not numeric, and the business id list is
    /// assigned as is.
    /// </summary>
    private void CreateVehicle(veldeRen.Domain.Models.OldVersion.RideCoordinatorConfiguration.RideCoordinatorConfiguration rideCoordinatorConfiguration,
        veldeRen.Domain.Models.RideConfiguration.RideConfiguration result)
    {
        if (rideCoordinatorConfiguration.TolledConfiguration?.Vehicle != null)
        {
            var vehicle = rideCoordinatorConfiguration.TolledConfiguration.Vehicle;
            result.Vehicle = new veldeRen.Domain.Models.RideConfiguration.Vehicle
            {
                Brand = vehicle.Brand,
                CategoryCanBeIncreased = vehicle.CategoryCanBeIncreased == True,
                Category = ToInt(vehicle.Category),
                EmissionClass = vehicle.EmissionClass,
                Id = ToInt(vehicle.Id),
                LicensePlateNumber = vehicle.LicensePlateNumber,
                LowTopUpFlag = vehicle.LowTopUpFlag == True,
                Model = vehicle.Model,
                TollCategoryIncreaseFlag = vehicle.TollCategoryIncreaseFlag == True,
                ZslBusinessIdList = vehicle.ZslBusinessIdList,
                ZslIsPrimaryGeolocator = vehicle.ZslIsPrimaryGeolocator == True
            };

            if (vehicle.BillingAccount != null)
            {
                var billingAccount = vehicle.BillingAccount;

                result.Vehicle.BillingAccount = new Domain.Models.RideConfiguration.BillingAccount
                {
                    Alias = billingAccount.Alias,
                    Id = ToInt(billingAccount.Id),
                    Type = billingAccount.Type
                };

                if (billingAccount.BalanceInfo != null)
                {
                    var balanceInfo = billingAccount.BalanceInfo;
                    result.Vehicle.BillingAccount.BalanceInfo = new Domain.Models.RideConfiguration.BalanceInfo
                    {
                        IsInitialized = balanceInfo.IsInitialized == True,
                        Priority = balanceInfo.Priority,
                        UpdateAtTimestamp = ToLong(balanceInfo.UpdateAtTimestamp),
                        Value = ToDouble(balanceInfo.Value)
                    };
                }

                // Each recharge hint string is parsed as a double, with unparsable entries
                // becoming 0; this expects Hint to be non-null.
                if (billingAccount.Recharge != null)
                {
                    var recharge = billingAccount.Recharge;
                    result.Vehicle.BillingAccount.Recharge = new Domain.Models.RideConfiguration.Recharge
                    {
                        Hint = recharge.Hint.Select(ToDouble).ToList(),
                        MaxAmount = ToDouble(recharge.MaxAmount),
                        MinAmount = ToDouble(recharge.MinAmount)
                    };
                }
            }
        }
    }

    /// <summary>
    /// Reads only the first property of the available list's JSON Data. That property's name
    /// becomes the list name, and each element of its value is turned into an old SentItem. These
    /// items get status 0, while the selected and finished lists use 1 and 2.
    /// </summary>
    private void CreateAvailableSentItems(
        veldeRen.Domain.Models.OldVersion.RideCoordinatorConfiguration.RideCoordinatorConfiguration rideCoordinatorConfiguration,
        Domain.Models.RideConfiguration.RideConfiguration result)
    {
        if (rideCoordinatorConfiguration.SentConfiguration?.AvailableSentList?.Data != null)
        {
            var firstElement = rideCoordinatorConfiguration.SentConfiguration.AvailableSentList.Data.First;
            if (firstElement != null)
            {
                var property = firstElement as JProperty;
                var sentList = new Domain.Models.RideConfiguration.SentList
                {
                    Name = property.Name,
                    Items = new List<Domain.Models.RideConfiguration.SentItem>()
                };

                foreach (var item in property.Value)
                {
                    // Each token is turned back into JSON text so the serialization provider can
                    // read it into the old SentItem type.
                    var deserializedItem = _serializationProvider.Deserialize<SentItem>(item.ToString());
                    sentList.Items.Add(CreateSentItem(deserializedItem, 0));
                }

                result.SENTConfig.SentList.Add(sentList);
            }
        }
    }

    /// <summary>
    /// Selected items go into an unnamed list with status 1; nothing is added when the selected
    /// list is missing or empty.
    /// </summary>
    private void CreateSelectedSentItems(
        veldeRen.Domain.Models.OldVersion.RideCoordinatorConfiguration.RideCoordinatorConfiguration rideCoordinatorConfiguration,
        Domain.Models.RideConfiguration.RideConfiguration result)
    {
        if (rideCoordinatorConfiguration.SentConfiguration?.SelectedSentList?.Count > 0)
        {
            var sentList = new Domain.Models.RideConfiguration.SentList
            {
                Items = new List<Domain.Models.RideConfiguration.SentItem>()
            };
            foreach (var item in rideCoordinatorConfiguration.SentConfiguration?.SelectedSentList ?? [])
            {
                sentList.Items.Add(CreateSentItem(item, 1));
            }

            result.SENTConfig.SentList.Add(sentList);
        }
    }

    /// <summary>
    /// Finished items go into an unnamed list with status 2, appended after the selected list;
    /// nothing is added when the finished list is missing or empty.
    /// </summary>
    private void CreateFinishedSentItems(
        veldeRen.Domain.Models.OldVersion.RideCoordinatorConfiguration.RideCoordinatorConfiguration rideCoordinatorConfiguration,
        veldeRen.Domain.Models.RideConfiguration.RideConfiguration result)
    {
        if (rideCoordinatorConfiguration.SentConfiguration?.FinishedSentList?.Count > 0)
        {
            var sentList = new Domain.Models.RideConfiguration.SentList
            {
                Items = new List<Domain.Models.RideConfiguration.SentItem>()
            };
            foreach (var item in rideCoordinatorConfiguration.SentConfiguration?.FinishedSentList ?? [])
            {
                sentList.Items.Add(CreateSentItem(item, 2));
            }

            result.SENTConfig.SentList.Add(sentList);
        }
    }

    /// <summary>
    /// Converts one iOS sent item. Its status is carried over and its dates become epoch
    /// milliseconds. A trailer and a vehicle are always created, holding only plate numbers that
    /// may be null. Geolocator, failover geolocator and both addresses are copied only when
    /// present, with coordinates taken as they are.
    /// </summary>
    private static Domain.Models.RideConfiguration.SentItem CreateSentItem(Domain.Entities.OldVersion.Ios.RealmSentListItem migratedSentItem)
    {
        var result = new Domain.Models.RideConfiguration.SentItem
        {
            SentNumber = migratedSentItem.SentNumber,
            StartTimestamp = migratedSentItem.StartDate.ToUnixTimeMilliseconds(),
            EndTimestamp = migratedSentItem.EndDate.ToUnixTimeMilliseconds(),
            SentStatus = migratedSentItem.Status,
            Trailer = new Domain.Models.RideConfiguration.Trailer
            {
                LicencePlateNumber = migratedSentItem.TrailerNumber
            },
            Vehicle = new Domain.Models.RideConfiguration.SentVehicle
            {
                LicensePlateNumber = migratedSentItem.VehicleNumber,
            }
        };

        if (migratedSentItem.Geolocator is not null)
        {
            result.Vehicle.Geolocator = new Domain.Models.RideConfiguration.Geolocator
            {
                Number = migratedSentItem.Geolocator.Number,
                ObeType = migratedSentItem.Geolocator.ObeType
            };
        }

        if (migratedSentItem.FailoverGeolocator is not null)
        {
            result.Vehicle.FailoverGeolocator = new Domain.Models.RideConfiguration.FailoverGeolocator
            {
                Number = migratedSentItem.FailoverGeolocator.Number,
                ObeType = migratedSentItem.FailoverGeolocator.ObeType
            };
        }

        if (migratedSentItem.DeliveryAddress is not null)
        {
            var deliveryAddress = migratedSentItem.DeliveryAddress;
            result.DeliveryAddress = new Domain.Models.RideConfiguration.DeliveryAddress
            {
                Country = deliveryAddress.Country,
                PostalCode = deliveryAddress.PostalCode,
                City = deliveryAddress.City,
                Street = deliveryAddress.Street,
                HouseNumber = deliveryAddress.HouseNumber,
                Latitude = deliveryAddress.Latitude,
                Longitude = deliveryAddress.Longitude,
            };
        }

        if (migratedSentItem.LoadingAddress is not null)
        {
            var loadingAddress = migratedSentItem.LoadingAddress;
            result.LoadingAddress = new Domain.Models.RideConfiguration.LoadingAddress
            {
                Country = loadingAddress.Country,
                PostalCode = loadingAddress.PostalCode,
                City = loadingAddress.City,
                Street = loadingAddress.Street,
                HouseNumber = loadingAddress.HouseNumber,
                Latitude = loadingAddress.Latitude,
                Longitude = loadingAddress.Longitude,
            };
        }

        return result;
    }

    /// <summary>
    /// Converts one old Android sent item. SentStatus is the list status passed in (0 available, 1
    /// selected, 2 finished), and the old item's own status is kept in SentPuescStatus. Timestamps
    /// and coordinates are parsed from strings and become 0 when unparsable. Trailer and vehicle
    /// are set only when present, and no failover geolocator is mapped.
    /// </summary>
    private static Domain.Models.RideConfiguration.SentItem CreateSentItem(SentItem migratedSentItem, int status)
    {
        var result = new Domain.Models.RideConfiguration.SentItem
        {
            SentNumber = migratedSentItem.SentNumber,
            StartTimestamp = ToLong(migratedSentItem.StartTimestamp),
            EndTimestamp = ToLong(migratedSentItem.EndTimestamp),
            SentStatus = status,
            SentPuescStatus = migratedSentItem.SentStatus
        };

        if (migratedSentItem.Trailer is not null)
        {
            var trailer = migratedSentItem.Trailer;
            result.Trailer = new Domain.Models.RideConfiguration.Trailer
            {
                LicencePlateNumber = trailer.LicensePlateNumber
            };
        }

        if (migratedSentItem.Vehicle is not null)
        {
            var vehicle = migratedSentItem.Vehicle;
            result.Vehicle = new Domain.Models.RideConfiguration.SentVehicle
            {
                LicensePlateNumber = vehicle.LicensePlateNumber
            };

            if (vehicle.Geolocator is not null)
            {
                var geolocator = vehicle.Geolocator;
                result.Vehicle.Geolocator = new Domain.Models.RideConfiguration.Geolocator
                {
                    Number = geolocator.Number,
                    ObeType = geolocator.ObeType
                };
            }
        }

        if (migratedSentItem.DeliveryAddress is not null)
        {
            var deliveryAddress = migratedSentItem.DeliveryAddress;
            result.DeliveryAddress = new Domain.Models.RideConfiguration.DeliveryAddress
            {
                Country = deliveryAddress.Country,
                PostalCode = deliveryAddress.PostalCode,
                City = deliveryAddress.City,
                Street = deliveryAddress.Street,
                HouseNumber = deliveryAddress.HouseNumber,
                Latitude = ToDouble(deliveryAddress.Latitude),
                Longitude = ToDouble(deliveryAddress.Longitude),
            };
        }

        if (migratedSentItem.LoadingAddress is not null)
        {
            var loadingAddress = migratedSentItem.LoadingAddress;
            result.LoadingAddress = new Domain.Models.RideConfiguration.LoadingAddress
            {
                Country = loadingAddress.Country,
                PostalCode = loadingAddress.PostalCode,
                City = loadingAddress.City,
                Street = loadingAddress.Street,
                HouseNumber = loadingAddress.HouseNumber,
                Latitude = ToDouble(loadingAddress.Latitude),
                Longitude = ToDouble(loadingAddress.Longitude),
            };
        }
        return result;
    }

    /// <summary>
    /// Parses with the current culture and the default integer style; null, empty, non-numeric or
    /// out-of-range input gives 0. For example "12" gives 12 and "12.0" gives 0.
    /// </summary>
    static int ToInt(string value)
    {
        _ = int.TryParse(value, out var result);
        return result;
    }

    /// <summary>
    /// Same rule as ToInt but for long: "1700000000000" gives that value, while null or an empty
    /// string gives 0.
    /// </summary>
    static long ToLong(string value)
    {
        _ = long.TryParse(value, out var result);
        return result;
    }

    /// <summary>
    /// Currency style with invariant culture accepts thousands separators, a decimal point,
    /// parentheses for negatives and the invariant currency sign. So "1,234.50" gives 1234.5 and
    /// "(2.5)" gives -2.5, while anything unparsable gives 0.
    /// </summary>
    static double ToDouble(string value)
    {
        _ = double.TryParse(value, NumberStyles.Currency, CultureInfo.InvariantCulture, out var returnValue);
        return returnValue;
    }

    /// <summary>
    /// Maps the old Android history type codes. Codes 0 and 1 need the additional JSON to tell sent
    /// from tolled rides. Codes 11 and 13 both map to GpsLow and 12 and 14 both to GpsGood, and any
    /// code outside 0 to 15 becomes Unknown.
    /// </summary>
    private HistoryItemType MapAndroidHistoryItemType(Domain.Entities.OldVersion.Android.RideHistoryRealmModel rideHistoryRealmModel)
    {
        return rideHistoryRealmModel.Type switch
        {
            0 => MapAndroidRideStartHistoryItem(rideHistoryRealmModel.AdditionalData),
            1 => MapAndroidRideEndHistoryItem(rideHistoryRealmModel.AdditionalData),
            2 => HistoryItemType.SentStart,
            3 => HistoryItemType.SentCancel,
            4 => HistoryItemType.SentEnd,
            5 => HistoryItemType.VehicleSelected,
            6 => HistoryItemType.TrailerWeightExceeded,
            7 => HistoryItemType.TrailerWeightNotExceeded,
            8 => HistoryItemType.BalanceLowInVehicleSelectedOrRideStarted,
            9 => HistoryItemType.BatteryLow,
            10 => HistoryItemType.BatteryGood,
            11 => HistoryItemType.GpsLow,
            12 => HistoryItemType.GpsGood,
            13 => HistoryItemType.GpsLow,
            14 => HistoryItemType.GpsGood,
            15 => HistoryItemType.BalanceLowInRideStoppingForm,
            _ => HistoryItemType.Unknown
        };
    }

    /// <summary>
    /// A ride start counts as a sent ride only when rideType is exactly "SENT"; any other value,
    /// including an absent field, counts as tolled.
    /// </summary>
    private HistoryItemType MapAndroidRideStartHistoryItem(string additionalData)
    {
        var basicData = _serializationProvider.Deserialize<AndroidRideHistoryBasicData>(additionalData);
        return basicData.RideType == Sent
            ? HistoryItemType.RideStartSent
            : HistoryItemType.RideStartTolled;
    }

    /// <summary>
    /// Same rule as for ride start: only rideType "SENT" gives RideEndSent, and everything else
    /// gives RideEndTolled.
    /// </summary>
    private HistoryItemType MapAndroidRideEndHistoryItem(string additionalData)
    {
        var basicData = _serializationProvider.Deserialize<AndroidRideHistoryBasicData>(additionalData);
        return basicData.RideType == Sent
            ? HistoryItemType.RideEndSent
            : HistoryItemType.RideEndTolled;
    }

    /// <summary>
    /// CRM notifications that have both a payload and a message id take their severity from the
    /// payload's Type string; all others use their stored code. For example, a CRM item whose
    /// payload Type is "BAD" becomes 1 and so Critical, while a CRM item without a message id keeps
    /// code 4 and becomes Info.
    /// </summary>
    private NotificationType MapAndroidNotificationType(Domain.Entities.OldVersion.Android.NotificationHistoryItemRealmModel notification)
    {
        var notificationType = 0;

        if (notification.Type == AndroidNotificationTypeCrm && !string.IsNullOrEmpty(notification.PayloadJson)
                                                          && !string.IsNullOrEmpty(notification.MessageId))
        {
            var rawNotificationMessage = _serializationProvider.Deserialize<NotificationMessage>(notification.PayloadJson);

            if (rawNotificationMessage is not null)
            {
                // An unrecognized or null payload Type leaves the code at 0, which maps to Info.
                notificationType = rawNotificationMessage.Type switch
                {
                    "INFO" or "GOOD" or "CRM" => AndroidNotificationTypeInfo,
                    "CRITICAL" or "BAD" => AndroidNotificationTypeCritical,
                    _ => notificationType
                };
            }
        }
        else
        {
            notificationType = notification.Type;
        }

        // Only codes 1 and 3 are critical; every other code, known or not, is Info.
        return notificationType switch
        {
            AndroidNotificationTypeInfo or AndroidNotificationTypeGood or AndroidNotificationTypeCrm => NotificationType.Info,
            AndroidNotificationTypeCritical or AndroidNotificationTypeBad => NotificationType.Critical,
            _ => NotificationType.Info
        };
    }

    /// <summary>
    /// Builds the serialized notification message from an iOS event. For each of nine language
    /// codes, the first content and header entry whose key equals the enum name is used, and a
    /// language with no entry stays null. DateTimestamp uses the event date without converting it
    /// to local time, unlike the history timestamp set by the caller. Type is the numeric severity
    /// as an invariant string.
    /// </summary>
    private static NotificationMessage MapIosNotificationMessage(Domain.Entities.OldVersion.Ios.RealmAppEvent realmAppEvent)
    {
        return new NotificationMessage
        {
            AlreadyAdded = realmAppEvent.Confirmed,
            MessageId = realmAppEvent.EventId,
            Contents = new Contents
            {
                BE = realmAppEvent.RawContents
                    .FirstOrDefault(x => x.Key == veldeRen.Domain.Enums.Languages.BE.ToString())?.DictionaryContentValue,
                CS = realmAppEvent.RawContents
                    .FirstOrDefault(x => x.Key == veldeRen.Domain.Enums.Languages.CS.ToString())?.DictionaryContentValue,
                EN = realmAppEvent.RawContents
                    .FirstOrDefault(x => x.Key == veldeRen.Domain.Enums.Languages.EN.ToString())?.DictionaryContentValue,
                DE = realmAppEvent.RawContents
                    .FirstOrDefault(x => x.Key == veldeRen.Domain.Enums.Languages.DE.ToString())?.DictionaryContentValue,
                LT = realmAppEvent.RawContents
                    .FirstOrDefault(x => x.Key == veldeRen.Domain.Enums.Languages.LT.ToString())?.DictionaryContentValue,
                PL = realmAppEvent.RawContents
                    .FirstOrDefault(x => x.Key == veldeRen.Domain.Enums.Languages.PL.ToString())?.DictionaryContentValue,
                RU = realmAppEvent.RawContents
                    .FirstOrDefault(x => x.Key == veldeRen.Domain.Enums.Languages.RU.ToString())?.DictionaryContentValue,
                SK = realmAppEvent.RawContents
                    .FirstOrDefault(x => x.Key == veldeRen.Domain.Enums.Languages.SK.ToString())?.DictionaryContentValue,
                UK = realmAppEvent.RawContents
                    .FirstOrDefault(x => x.Key == veldeRen.Domain.Enums.Languages.UK.ToString())?.DictionaryContentValue
            },
            DateTimestamp = realmAppEvent.Date.DateTime.ToTimeStamp(),
            Headers = new Headers
            {
                BE = realmAppEvent.RawHeaders
                    .FirstOrDefault(x => x.Key == veldeRen.Domain.Enums.Languages.BE.ToString())?.DictionaryContentValue,
                CS = realmAppEvent.RawHeaders
                    .FirstOrDefault(x => x.Key == veldeRen.Domain.Enums.Languages.CS.ToString())?.DictionaryContentValue,
                EN = realmAppEvent.RawHeaders
                    .FirstOrDefault(x => x.Key == veldeRen.Domain.Enums.Languages.EN.ToString())?.DictionaryContentValue,
                DE = realmAppEvent.RawHeaders
                    .FirstOrDefault(x => x.Key == veldeRen.Domain.Enums.Languages.DE.ToString())?.DictionaryContentValue,
                LT = realmAppEvent.RawHeaders
                    .FirstOrDefault(x => x.Key == veldeRen.Domain.Enums.Languages.LT.ToString())?.DictionaryContentValue,
                PL = realmAppEvent.RawHeaders
                    .FirstOrDefault(x => x.Key == veldeRen.Domain.Enums.Languages.PL.ToString())?.DictionaryContentValue,
                RU = realmAppEvent.RawHeaders
                    .FirstOrDefault(x => x.Key == veldeRen.Domain.Enums.Languages.RU.ToString())?.DictionaryContentValue,
                SK = realmAppEvent.RawHeaders
                    .FirstOrDefault(x => x.Key == veldeRen.Domain.Enums.Languages.SK.ToString())?.DictionaryContentValue,
                UK = realmAppEvent.RawHeaders
                    .FirstOrDefault(x => x.Key == veldeRen.Domain.Enums.Languages.UK.ToString())?.DictionaryContentValue
            },
            Type = realmAppEvent.Severity.ToString(CultureInfo.InvariantCulture)
        };
    }

    /// <summary>
    /// Reads the subtitle parameters by position: 0 is the amount, 1 the account name and 2 the
    /// account id. A missing subtitle or a position past the end gives the default value.
    /// </summary>
    private static NotificationAdditionalContent MapIosNotificationAdditionalContent(
        Domain.Entities.OldVersion.Ios.RealmAppEvent realmAppEvent)
    {
        return new NotificationAdditionalContent
        {
            AccountId = realmAppEvent.Subtitle?.Params.ElementAtOrDefault(2),
            AccountName = realmAppEvent.Subtitle?.Params.ElementAtOrDefault(1),
            Amount = realmAppEvent.Subtitle?.Params.ElementAtOrDefault(0)
        };
    }

    /// <summary>
    /// Maps iOS event types to history item types. Start and stop are split into tolled or sent by
    /// the title key, and 9 and 10 both give the low-balance item. For 11 and 12 the battery title
    /// keys give battery items, and any other title falls back to the GPS item. Codes without a
    /// case, such as 2 or anything above 12, become Unknown.
    /// </summary>
    private static HistoryItemType MapIosHistoryItemType(Domain.Entities.OldVersion.Ios.RealmAppEvent realmAppEvent)
    {
        return realmAppEvent.Type switch
        {
            IosRealmAppEventTypeStart => realmAppEvent.Title?.Key switch
            {
                RideHistoryTollRideHeader => HistoryItemType.RideStartTolled,
                _ => HistoryItemType.RideStartSent
            },
            IosRealmAppEventTypeStop => realmAppEvent.Title?.Key switch
            {
                RideHistoryTollRideHeader => HistoryItemType.RideEndTolled,
                _ => HistoryItemType.RideEndSent
            },
            IosRealmAppEventTypeSentStart => HistoryItemType.SentStart,
            IosRealmAppEventTypeSentCancel => HistoryItemType.SentCancel,
            IosRealmAppEventTypeSentStop => HistoryItemType.SentEnd,
            6 => HistoryItemType.VehicleSelected,
            7 => HistoryItemType.TrailerWeightExceeded,
            8 => HistoryItemType.TrailerWeightNotExceeded,
            9 or 10 => HistoryItemType.BalanceLowInVehicleSelectedOrRideStarted,
            11 => realmAppEvent.Title?.Key switch
            {
                "ride_history_battery_quality_good_header" => HistoryItemType.BatteryGood,
                "ride_history_gps_quality_good_header" => HistoryItemType.GpsGood,
                _ => HistoryItemType.GpsGood
            },
            12 => realmAppEvent.Title?.Key switch
            {
                "ride_history_battery_quality_low_header" => HistoryItemType.BatteryLow,
                "ride_history_gps_quality_low_header" => HistoryItemType.GpsLow,
                _ => HistoryItemType.GpsLow
            },
            _ => HistoryItemType.Unknown
        };
    }

    /// <summary>
    /// Builds the payload stored with an iOS ride history entry; the caller checks its type and
    /// serializes it. Start and stop events give a tolled or a sent ride payload depending on the
    /// title key. Sent start, stop and cancel events give a payload with a single sent number, and
    /// any other type gives null.
    /// </summary>
    private static object? MapIosRideHistoryAdditionalRideData(
        Domain.Entities.OldVersion.Ios.RealmAppEvent realmAppEvent, Domain.Entities.OldVersion.Ios.RealmAppEventDescription? description)
    {
        if (realmAppEvent.Type is IosRealmAppEventTypeStart or IosRealmAppEventTypeStop)
        {
            if (realmAppEvent.Title?.Key == RideHistoryTollRideHeader)
            {
                // Flags in the tolled payload are the strings "true" and "false", and
                // BalanceIsInitialized is always "true". Balance and category become
                // invariant-culture strings, and a missing description or vehicle leaves those
                // fields null.
                return new RideHistoryRideData
                {
                    AccountInfo = new AccountInfo
                    {
                        BalanceIsInitialized = True,
                        BalanceValue = description?.Vehicle?.Balance.ToString(CultureInfo.InvariantCulture),
                        Type = description?.Vehicle?.BillingType
                    },
                    CategoryIncrease = description?.IncreasedToll == true ? True : False,
                    MonitoringData = new MonitoringData
                    {
                        ByApp = description?.MonitoringDevice == Mobile ? True : False
                    },
                    RideType = Tolled,
                    Vehicle = new VehicleTolled
                    {
                        Brand = description?.Vehicle?.Brand,
                        Category = description?.Vehicle?.Category.ToString(CultureInfo.InvariantCulture),
                        EmissionClass = description?.Vehicle?.EmissionClass,
                        LicensePlate = description?.Vehicle?.LicensePlateNumber,
                        Model = description?.Vehicle?.Model
                    }
                };
            }

            // In the sent ride payload CategoryIncrease is a bool, false when there is no
            // description. Each sent number becomes one SelectedSentList entry, and no numbers
            // give an empty list.
            var sentNumbers = description?.SentNumbers ?? new List<string>();
            return new RideHistoryRideSentData
            {
                CategoryIncrease = description?.IncreasedToll ?? false,
                MonitoringData = new MonitoringData
                {
                    ByApp = description?.MonitoringDevice == Mobile ? True : False
                },
                RideType = Sent,
                SelectedSentList = new List<SelectedSentList>(
                    sentNumbers.Select(sentNumber => new SelectedSentList
                    {
                        SentNumber = sentNumber
                    }))
            };
        }

        if (realmAppEvent.Type is IosRealmAppEventTypeSentStart or IosRealmAppEventTypeSentStop or IosRealmAppEventTypeSentCancel)
        {
            // The sent number is the first subtitle parameter, or null when there is no subtitle
            // or no parameter; ByApp is always "true".
            return new RideHistorySpecificSentData
            {
                MonitoringData = new MonitoringData
                {
                    ByApp = True
                },
                SentNumber = realmAppEvent.Subtitle?.Params.FirstOrDefault()
            };
        }

        return null;
    }

    /// <summary>
    /// Classifies cached iOS events by their eventType string. Matching is exact, and unknown or
    /// null values fall back to Location.
    /// </summary>
    private static RideDataType MapIosRideDataType(string eventType)
    {
        return eventType switch
        {
            "location" => RideDataType.Location,
            "startjourney" => RideDataType.Start,
            "endjourney" => RideDataType.End,
            "gpsonline" => RideDataType.GpsOnline,
            "gpsoffline" => RideDataType.GpsOffline,
            _ => RideDataType.Location
        };
    }

    /// <summary>
    /// Translates an old Android resource key to the current one via ResourcesMap; null or empty
    /// keys and keys absent from the map are returned unchanged.
    /// </summary>
    private static string MapAndroidResourceName(string resource)
    {
        if (string.IsNullOrEmpty(resource))
        {
            return resource;
        }

        return ResourcesMap.AndroidResourcesMap.TryGetValue(resource, out var mappedKey)
            ? mappedKey
            : resource;
    }

    /// <summary>
    /// iOS counterpart of MapAndroidResourceName using the iOS map, with the same pass-through for
    /// null, empty and unmapped keys.
    /// </summary>
    private static string MapIosResourceName(string resource)
    {
        if (string.IsNullOrEmpty(resource))
        {
            return resource;
        }

        return ResourcesMap.IosResourcesMap.TryGetValue(resource, out var mappedKey)
            ? mappedKey
            : resource;
    }

    /// <summary> Migrate settings that do not need to save database.  </summary>
    /// <param name="ios">true - IOS needs wrong set and false - without wrong set</param>
    private void MigrateSettings(bool ios = false)
    {
        // Any exception is swallowed, so a settings failure never shows up in MigrationResult and
        // never stops the migration.
        try
        {
            if (ios)
            {
                // The stored value is inverted rather than set: true becomes false and false
                // becomes true, so each call flips it again.
                var skipDriverWarning = _settings.SkipDriverWarning;
                _settings.SkipDriverWarning = !skipDriverWarning;
                _settings.SelectedLanguageWeakSave = false;
                _settings.RecentVehicle = null;
                // The device language is used only when no language has been chosen; if the
                // service returns null, the setting becomes null.
                if (string.IsNullOrEmpty(_settings.SelectedLanguage))
                {
                    _settings.SelectedLanguage = _languageService.GetDeviceLanguage()?.Code;
                }
            }
        }
        catch { }
    }

    /// <summary>
    /// Minimal view of a cached iOS event's JSON payload. Only the service type, read through
    /// ServiceTypeConverter, and the event type string used by MapIosRideDataType are read.
    /// </summary>
    private sealed class IosEventBasicData
    {
        [JsonProperty("type")] [JsonConverter(typeof(ServiceTypeConverter))]
        public ServiceType Type { get; set; }

        [JsonProperty("eventType")] public string EventType { get; set; }
    }

    /// <summary>
    /// Minimal view of an old Android ride history JSON payload, used only to read rideType for
    /// start and end events.
    /// </summary>
    private sealed class AndroidRideHistoryBasicData
    {
        [JsonProperty("rideType")] public string RideType { get; set; }
    }
}
