/*
 * Opens an encrypted Realm database left by an older app version and reads its records into plain
 * lists, with one method per platform. Each method builds a RealmConfiguration for the given path
 * and key, limits the schema to the listed model classes and opens the Realm asynchronously. It
 * then copies every object of the queried classes into a data object. Neither method returns null,
 * and errors from opening the Realm reach the caller.
 */
using veldeRen.Application.Contracts.Persistence.OldVersionDb;
using veldeRen.Domain.Entities.OldVersion.Android;
using veldeRen.Domain.Entities.OldVersion.Ios;
using veldeRen.Domain.Models.OldVersion.Database;
using Realms;
using Realms.Schema;

namespace veldeRen.Infrastructure.Providers;

public class OldAppVersionDataProvider : IOldAppVersionDataProvider
{
    public async Task<IosData?> GetIosOldVersionDataAsync(string dbPath, byte[] dbPassword, ulong schemaVersion)
    {
        RealmConfiguration config = new RealmConfiguration(dbPath);

        // The iOS file is opened at the schema version the caller supplies, while the Android
        // method keeps the configuration default.
        config.SchemaVersion = schemaVersion;
        // Realm expects a 64-byte encryption key; the bytes are used as given.
        config.EncryptionKey = dbPassword;
        // Twenty-three classes are declared, but only the first eleven are queried below. The
        // others are part of the schema without being read directly.
        config.Schema = new[]
        {
            typeof(RealmAppTransaction),
            typeof(RealmMessage),
            typeof(RealmJsonServiceEvent),
            typeof(RealmAppEvent),
            typeof(RealmAppEventDescription),
            typeof(RealmRide),
            typeof(RealmStoredConfiguration),
            typeof(RealmStatusResponse),
            typeof(RealmStoredZslConfiguration),
            typeof(RealmSimplifiedLocationEvent),
            typeof(RealmAppEventLocalizedDescription),
            typeof(RealmDictionaryContent),
            typeof(RealmLocationCoordinate),
            typeof(RealmAppEventVehicle),
            typeof(RealmTransit),
            typeof(RealmVehicle),
            typeof(RealmGeolocator),
            typeof(RealmBillingAccount),
            typeof(RealmSentListGroup),
            typeof(RealmBalance),
            typeof(RealmRecharge),
            typeof(RealmSentListItem),
            typeof(RealmSentAddress)
        };

        Realm database = await Realm.GetInstanceAsync(config);
        // Each ToList runs its All<T> query once and fixes the results in a List. The elements are
        // still objects of the opened Realm.
        return new IosData
        {
            RealmAppTransactions = database.All<RealmAppTransaction>().ToList(),
            RealmMessages = database.All<RealmMessage>().ToList(),
            RealmJsonServiceEvents = database.All<RealmJsonServiceEvent>().ToList(),
            RealmAppEvents = database.All<RealmAppEvent>().ToList(),
            RealmAppEventDescriptions = database.All<RealmAppEventDescription>().ToList(),
            RealmRides = database.All<RealmRide>().ToList(),
            RealmStoredConfigurations = database.All<RealmStoredConfiguration>().ToList(),
            RealmStatusResponses = database.All<RealmStatusResponse>().ToList(),
            RealmStoredZslConfigurations = database.All<RealmStoredZslConfiguration>().ToList(),
            RealmSimplifiedLocationEvents = database.All<RealmSimplifiedLocationEvent>().ToList(),
            RealmAppEventLocalizedDescriptions = database.All<RealmAppEventLocalizedDescription>().ToList()
        };
    }

    public async Task<AndroidData?> GetAndroidOldVersionDataAsync(string dbPath, byte[] dbPassword)
    {
        RealmConfiguration config = new RealmConfiguration(dbPath);

        config.EncryptionKey = dbPassword;
        // The Android schema holds four classes, and each of them is read in full below.
        config.Schema = new[]
        {
            typeof(NotificationHistoryItemRealmModel),
            typeof(RideHistoryRealmModel),
            typeof(RideCacheRealmModel),
            typeof(RideConfigRealmModel)
        };

        Realm database = await Realm.GetInstanceAsync(config);
        return new AndroidData
        {
            NotificationHistories = database.All<NotificationHistoryItemRealmModel>().ToList(),
            RideHistories = database.All<RideHistoryRealmModel>().ToList(),
            RideCaches = database.All<RideCacheRealmModel>().ToList(),
            RideConfigs = database.All<RideConfigRealmModel>().ToList()
        };
    }
}
