/*
 * Fills a Microsoft.Extensions.DependencyInjection service collection with the infrastructure
 * layer's contracts. Implementations shared across platforms are named directly.
 * Platform-dependent ones arrive as generic type arguments, each constrained to a class
 * implementing the contract it is later registered under. Two optional instances are added first,
 * and only when the caller supplies them; registrations then follow in groups by lifetime:
 * singleton, transient, scoped, and singleton again. The logging implementation depends on whether
 * a debugger is attached when the method runs, and the same collection is returned so the caller
 * can keep chaining.
 */
using System.Diagnostics;
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Contexts;
using veldeRen.Application.Contracts.Helpers;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.Contracts.Notifications;
using veldeRen.Application.Contracts.Persistence;
using veldeRen.Application.Contracts.Persistence.OldVersionDb;
using veldeRen.Application.Contracts.Providers;
using veldeRen.Application.Contracts.Wrappers;
using veldeRen.Infrastructure.Contexts;
using veldeRen.Infrastructure.EventHandlers;
using veldeRen.Infrastructure.Helpers;
using veldeRen.Infrastructure.Providers;
using veldeRen.Infrastructure.Repositories;
using veldeRen.Infrastructure.Services;
using veldeRen.Infrastructure.Wrappers;
using Microsoft.Extensions.DependencyInjection;

namespace veldeRen.Infrastructure;

/// <summary>
/// Static so that its method can be an extension on IServiceCollection; the class holds no state of
/// its own and only adds descriptors to the collection it is given.
/// </summary>
public static class InfrastructureServiceRegistration
{
    /// <summary>
    /// Every type parameter is mapped to exactly one contract below. The "class, Interface"
    /// constraints let the compiler reject a platform type that does not implement its contract at
    /// build time, instead of the error surfacing later when the container resolves it. The calls
    /// below use Add rather than TryAdd, so they append: invoking this method twice leaves two
    /// registrations per contract, and a single resolution then returns the later one. Both
    /// optional parameters default to null, meaning nothing is registered for that contract here.
    /// </summary>
    public static IServiceCollection AddInfrastructureServices<
        TUniqueDeviceIdProvider,
        TSafeStoreService,
        TRsaService,
        TAnalyticsService,
        TCloudMessagingService,
        TVersioningProvider,
        TLocalizationPermissionsService,
        TApplicationPackageIdService,
        TBiometricsService,
        TETollDialogService,
        TWebBrowserService,
        TClipboardService,
        TSharingService,
        TRemoteMessagingService,
        TApplicationThemeService,
        TPhoneDialerService,
        TApplicationStoreService,
        TAccessibilityDeclarationUrlProvider,
        TTimeConsumingOperationService,
        TNotificationsService,
        TLocalNotificationsService,
        TNotificationsPermissionsService,
        TNotificationsHelper,
        TBusinessNumberRegisteredNotificationCreator,
        TDeviceSettingsService,
        TRideConfigurationPopupsService,
        TRecentVehiclePopupsService,
        TRidePopupsService,
        TReadableDateProvider,
        TMigrationService,
        TAirplaneModeProvider,
        TRideNotificationsService,
        TZslObuMonitoringNotificationsService,
        TBackgroundFetchFlagProvider,
        TLoadingPopupModelCreator,
        TLoggingService,
        TEnvironmentIntegrityService,
        TNetworkConnectivityStatusProvider,
        TAppSettingsService,
        TBatteryProvider,
        TGpsProvider,
        TApplicationVersionProvider,
        TNetworkProvider,
        TLocationListenerService,
        TDeviceInfoProvider,
        TRemoteConfigurationService,
        TLoadingPopupService,
        TFloatingWindowPermissionsService,
        TFloatingWindowService,
        TFloatingWindowNotificationService,
        TBatterySettingsService,
        TIocContainerProvider,
        TBackendInitializationHelper,
        TBiometricsPopupService,
        TMinimumSystemVersionService,
        TManifestResourceProvider,
        TRegulationsUrlProvider>
    (
        this IServiceCollection services,
        IRepositoryEncryptionService repositoryEncryptionService = null,
        IOptionalDatabaseFileNameService optionalDatabaseFileNameService = null)

        where TUniqueDeviceIdProvider : class, IUniqueDeviceIdProvider
        where TSafeStoreService : class, ISafeStoreService
        where TRsaService : class, IRsaService
        where TAnalyticsService : class, IAnalyticsService
        where TCloudMessagingService : class, ICloudMessagingService
        where TVersioningProvider : class, IVersioningProvider
        where TLocalizationPermissionsService : class, ILocalizationPermissionsService
        where TApplicationPackageIdService : class, IApplicationPackageIdService
        where TBiometricsService : class, IBiometricsService
        where TETollDialogService : class, IETollDialogService
        where TWebBrowserService : class, IWebBrowserService
        where TClipboardService : class, IClipboardService
        where TSharingService : class, ISharingService
        where TRemoteMessagingService : class, IRemoteMessagingService
        where TApplicationThemeService : class, IApplicationThemeService
        where TPhoneDialerService : class, IPhoneDialerService
        where TApplicationStoreService : class, IApplicationStoreService
        where TAccessibilityDeclarationUrlProvider : class, IAccessibilityDeclarationUrlProvider
        where TTimeConsumingOperationService : class, ITimeConsumingOperationService
        where TNotificationsService : class, INotificationsService
        where TLocalNotificationsService : class, ILocalNotificationsService
        where TNotificationsPermissionsService : class, INotificationsPermissionsService
        where TNotificationsHelper : class, INotificationsHelper
        where TBusinessNumberRegisteredNotificationCreator : class, IBusinessNumberRegisteredNotificationCreator
        where TDeviceSettingsService : class, IDeviceSettingsService
        where TRideConfigurationPopupsService : class, IRideConfigurationPopupsService
        where TRecentVehiclePopupsService : class, IRecentVehiclePopupsService
        where TRidePopupsService : class, IRidePopupsService
        where TReadableDateProvider : class, IReadableDateProvider
        where TMigrationService : class, IMigrationService
        where TAirplaneModeProvider : class, IAirplaneModeProvider
        where TRideNotificationsService : class, IRideNotificationsService
        where TZslObuMonitoringNotificationsService : class, IZslObuMonitoringNotificationsService
        where TBackgroundFetchFlagProvider : class, IBackgroundFetchFlagProvider
        where TLoadingPopupModelCreator : class, ILoadingPopupModelCreator
        where TLoggingService : class, ILoggingService
        where TEnvironmentIntegrityService : class, IEnvironmentIntegrityService
        where TNetworkConnectivityStatusProvider : class, INetworkConnectivityStatusProvider
        where TAppSettingsService : class, IAppSettingsService
        where TBatteryProvider : class, IBatteryProvider
        where TGpsProvider : class, IGpsProvider
        where TApplicationVersionProvider : class, IApplicationVersionProvider
        where TNetworkProvider : class, INetworkProvider
        where TLocationListenerService : class, ILocationListenerService
        where TDeviceInfoProvider : class, IDeviceInfoProvider
        where TRemoteConfigurationService : class, IRemoteConfigurationService
        where TLoadingPopupService : class, ILoadingPopupService
        where TFloatingWindowPermissionsService : class, IFloatingWindowPermissionsService
        where TFloatingWindowService : class, IFloatingWindowService
        where TFloatingWindowNotificationService : class, IFloatingWindowNotificationService
        where TBatterySettingsService : class, IBatterySettingsService
        where TIocContainerProvider : class, IIocContainerProvider
        where TBackendInitializationHelper : class, IBackendInitializationHelper
        where TBiometricsPopupService : class, IBiometricsPopupService
        where TMinimumSystemVersionService : class, IMinimumSystemVersionService
        where TManifestResourceProvider : class, IManifestResourceProvider
        where TRegulationsUrlProvider : class, IRegulationsUrlProvider
    {
        // When repositoryEncryptionService is null, this method registers nothing for
        // IRepositoryEncryptionService. When it is supplied, the generic AddSingleton infers the
        // service type from the parameter's declared type. The instance is therefore registered
        // under IRepositoryEncryptionService rather than under its concrete class. The container
        // hands out this exact object and, because it did not create it, does not dispose it.
        if (repositoryEncryptionService is not null)
        {
            services.AddSingleton(repositoryEncryptionService);
        }

        // Same pattern as the encryption service: a null argument skips the registration, and a
        // supplied instance is registered under IOptionalDatabaseFileNameService, the parameter's
        // declared type, and is returned as-is on every resolution.
        if (optionalDatabaseFileNameService is not null)
        {
            services.AddSingleton(optionalDatabaseFileNameService);
        }

        // Singletons: the container builds one instance on first request and returns it to every
        // caller, including callers in different scopes, for the life of the root provider. If any
        // of these takes a constructor dependency on a scoped registration further down, it keeps
        // the instance resolved at its own creation for its whole life. It does not get a fresh
        // one per scope.
        services.AddSingleton<IJobsService, QuartzJobsService>();
        services.AddSingleton<IBackendService, BackendService>();
        services.AddSingleton<IEventStoreService, AzureEventHubRestService>();
        services.AddSingleton<IRideConfigurationService, RideConfigurationService>();
        services.AddSingleton<IUserContext, UserContext>();
        services.AddSingleton<IAuthenticationService, AuthenticationService>();
        services.AddSingleton<IApplicationContext, ApplicationContext>();
        services.AddSingleton<IBackendCommunicationHelper, BackendCommunicationHelper>();
        services.AddSingleton<IRideService, RideService>();
        services.AddSingleton<ILastLocationProvider, LastLocationProvider>();
        services.AddSingleton<ILocalizationDataSendBackgroundService, LocalizationDataSendBackgroundService>();
        services.AddSingleton<IExecutionWrapper, ExecutionWrapper>();
        services.AddSingleton<IRegulationsService, RegulationsService>();
        services.AddSingleton<IAppVersionCheckService, AppVersionCheckService>();
        services.AddSingleton<IApplicationStateService, ApplicationStateService>();
        services.AddSingleton<IZslObuService, ZslObuService>();
        services.AddSingleton<IRideMonitorService, RideMonitorService>();
        services.AddSingleton<IConnectionWithBackendState, ConnectionWithBackendState>();
        services.AddSingleton<IRemoteSettingsService, RemoteSettingsService>();
        // Open generic registration: a request for IAsyncRepository of any entity type is
        // satisfied by closing RepositoryBase with the same type argument. For example, asking for
        // IAsyncRepository<X> yields a new RepositoryBase<X>, so no separate line is needed per
        // entity.
        services.AddTransient(typeof(IAsyncRepository<>), typeof(RepositoryBase<>));
        // Transients: a new instance is built for each resolution and for each constructor
        // parameter that asks for one. Two services that both depend on ILogRepository therefore
        // receive separate objects, and nothing in this group carries state from one consumer to
        // another.
        services.AddTransient<ILogRepository, LogRepository>();
        services.AddTransient<IRideDataRepository, RideDataRepository>();
        services.AddTransient<IRideHistoryRepository, RideHistoryRepository>();
        services.AddTransient<INotificationHistoryRepository, NotificationHistoryRepository>();
        services.AddTransient<IRideConfigRepository, RideConfigRepository>();
        services.AddTransient<ITokenService, TokenService>();
        services.AddTransient<ISerializationProvider, JsonSerializationProvider>();
        services.AddTransient<ILocalizationDataSendService, LocalizationDataSendService>();
        services.AddTransient<IPaymentsService, PaymentsService>();
        services.AddTransient<IPaymentsUrlService, PaymentsUrlService>();
        services.AddTransient<IEventStreamLocationMergeService, EventStreamLocationMergeService>();
        services.AddTransient<IDeviceIdService, DeviceIdService>();
        services.AddTransient<IRestClientService, RestClientService>();
        services.AddTransient<IDateTimeService, DateTimeService>();
        services.AddTransient<IHashService, HashService>();
        services.AddTransient<IRandomStringGeneratorService, RandomStringGeneratorService>();
        services.AddTransient<IStatusProvider, StatusProvider>();
        services.AddTransient<IStartingLocationProvider, StartingLocationProvider>();
        services.AddTransient<IVehicleActivationService, VehicleActivationService>();
        services.AddTransient<ITolledLocationValidator, TolledLocationValidator>();
        services.AddTransient<ISentLocationValidator, SentLocationValidator>();
        services.AddTransient<IRideEventsService, RideEventsService>();
        services.AddTransient<ISentListProvider, SentListProvider>();
        services.AddTransient<ISentService, SentService>();
        services.AddTransient<ILocationHelper, LocationHelper>();
        services.AddTransient<IEventDataIdService, EventDataIdService>();
        services.AddTransient<IRideHistoryEventsService, RideHistoryEventsService>();
        services.AddTransient<IVehicleVerificationService, VehicleVerificationService>();
        services.AddTransient<IRideHistoryService, RideHistoryService>();
        services.AddTransient<ISemaphoreHelper, SemaphoreHelper>();
        services.AddTransient<ITimerService, TimerService>();
        services.AddTransient<IVersionCompareService, VersionCompareService>();
        services.AddTransient<IOldAppVersionDataProvider, OldAppVersionDataProvider>();
        services.AddTransient<IOldAppVersionDataMigrationService, OldAppVersionDataMigrationService>();
        services.AddTransient<IAvailableEnvironmentsProvider, AvailableEnvironmentsProvider>();
        services.AddTransient<IEnvironmentSetService, EnvironmentSetService>();
        services.AddTransient<IRideAvailabilityService, RideAvailabilityService>();
        services.AddTransient<ILocationOutsideOfPolandValidator, LocationOutsideOfPolandValidator>();
        // Scoped: one instance per scope created from the provider, shared by everything resolved
        // within that scope. Resolved directly from the root provider instead of from a scope,
        // these live as long as the root and so behave like singletons.
        services.AddScoped<IDateTimeValidationService, DateTimeValidationService>();
        services.AddScoped<IETollTimer, VeldeRenTimer>();
        services.AddScoped<IRideConfigurationHelper, RideConfigurationHelper>();
        services.AddScoped<ITimeDelay, TimeDelay>();
        // The fully qualified name pins the type from veldeRen.Application.Helpers. That avoids an
        // ambiguous reference if another CountdownTimer becomes visible through the usings above.
        services.AddScoped<ICountdownTimer, veldeRen.Application.Helpers.CountdownTimer>();
        services.AddScoped<ISettings, Settings>();
        services.AddScoped<IAppDuplicateCheckService, AppDuplicateCheckService>();
        services.AddScoped<ILanguageService, LanguageService>();
        // Platform-supplied implementations with scoped lifetime. Each line binds one contract to
        // the matching generic argument, so the concrete type the caller chose when closing the
        // method decides what runs behind that contract.
        services.AddScoped<IUniqueDeviceIdProvider, TUniqueDeviceIdProvider>();
        services.AddScoped<ISafeStoreService, TSafeStoreService>();
        services.AddScoped<IRsaService, TRsaService>();
        services.AddScoped<IAnalyticsService, TAnalyticsService>();
        services.AddScoped<ICloudMessagingService, TCloudMessagingService>();
        services.AddScoped<IVersioningProvider, TVersioningProvider>();
        services.AddScoped<ILocalizationPermissionsService, TLocalizationPermissionsService>();
        services.AddScoped<IApplicationPackageIdService, TApplicationPackageIdService>();
        services.AddScoped<IBiometricsService, TBiometricsService>();
        services.AddScoped<IETollDialogService, TETollDialogService>();
        services.AddScoped<IWebBrowserService, TWebBrowserService>();
        services.AddScoped<IClipboardService, TClipboardService>();
        services.AddScoped<ISharingService, TSharingService>();
        services.AddScoped<IRemoteMessagingService, TRemoteMessagingService>();
        services.AddScoped<IApplicationThemeService, TApplicationThemeService>();
        services.AddScoped<IPhoneDialerService, TPhoneDialerService>();
        services.AddScoped<IApplicationStoreService, TApplicationStoreService>();
        services.AddScoped<IAccessibilityDeclarationUrlProvider, TAccessibilityDeclarationUrlProvider>();
        services.AddScoped<ITimeConsumingOperationService, TTimeConsumingOperationService>();
        services.AddScoped<INotificationsService, TNotificationsService>();
        services.AddScoped<ILocalNotificationsService, TLocalNotificationsService>();
        services.AddScoped<INotificationsPermissionsService, TNotificationsPermissionsService>();
        services.AddScoped<INotificationsHelper, TNotificationsHelper>();
        services.AddScoped<IBusinessNumberRegisteredNotificationCreator, TBusinessNumberRegisteredNotificationCreator>();
        services.AddScoped<IDeviceSettingsService, TDeviceSettingsService>();
        services.AddScoped<IRideConfigurationPopupsService, TRideConfigurationPopupsService>();
        services.AddScoped<IRecentVehiclePopupsService, TRecentVehiclePopupsService>();
        services.AddScoped<IRidePopupsService, TRidePopupsService>();
        services.AddScoped<IReadableDateProvider, TReadableDateProvider>();
        services.AddScoped<IMigrationService, TMigrationService>();
        services.AddScoped<IAirplaneModeProvider, TAirplaneModeProvider>();
        services.AddScoped<IRideNotificationsService, TRideNotificationsService>();
        services.AddScoped<IZslObuMonitoringNotificationsService, TZslObuMonitoringNotificationsService>();
        services.AddScoped<IBackgroundFetchFlagProvider, TBackgroundFetchFlagProvider>();
        services.AddScoped<ILoadingPopupModelCreator, TLoadingPopupModelCreator>();
        services.AddScoped<IBackendInitializationHelper, TBackendInitializationHelper>();
        services.AddScoped<IBiometricsPopupService, TBiometricsPopupService>();
        services.AddScoped<IMinimumSystemVersionService, TMinimumSystemVersionService>();
        services.AddScoped<IRegulationsUrlProvider, TRegulationsUrlProvider>();
        
        // Debugger.IsAttached is read once, when this method runs; attaching or detaching a
        // debugger afterwards does not change the registration. With a debugger attached,
        // ConsoleLoggingService serves ILoggingService and TLoggingService is not registered under
        // it at all, even though the caller must still supply the type argument.
        if (Debugger.IsAttached)
        {
            services.AddScoped<ILoggingService, ConsoleLoggingService>();
        }
        else
        {
            // Without a debugger, the caller's TLoggingService serves ILoggingService. It gets the
            // same scoped lifetime that ConsoleLoggingService gets in the other branch, so
            // consumers see one logger per scope either way.
            services.AddScoped<ILoggingService, TLoggingService>();
        }
        
        // Second group of singletons. No contract in this method is registered twice, so the order
        // of the groups does not change which implementation is resolved. Adding another
        // registration for an existing contract would make the later one win for a single
        // resolution, while a request for IEnumerable of that contract would return both.
        services.AddSingleton<IRepositorySchemaService, RepositorySchemaService>();
        services.AddSingleton<IBackgroundStatusProvider, BackgroundStatusProvider>();
        services.AddSingleton<ICurrentApplicationFlowService, CurrentApplicationFlowService>();
        services.AddSingleton<IBusinessNumberRegisteredEventHandler, BusinessNumberRegisteredEventHandler>();
        services.AddSingleton<IRecentVehicleProvider, RecentVehicleProvider>();
        services.AddSingleton<IPaymentSucceedDelayedEventHandler, PaymentSucceedDelayedEventHandler>();
        // Platform-supplied implementations kept as singletons: every consumer, in any scope,
        // shares the one instance the container creates for each contract on its first request.
        services.AddSingleton<IEnvironmentIntegrityService, TEnvironmentIntegrityService>();
        services.AddSingleton<INetworkConnectivityStatusProvider, TNetworkConnectivityStatusProvider>();
        services.AddSingleton<IAppSettingsService, TAppSettingsService>();
        services.AddSingleton<IBatteryProvider, TBatteryProvider>();
        services.AddSingleton<IGpsProvider, TGpsProvider>();
        services.AddSingleton<IApplicationVersionProvider, TApplicationVersionProvider>();
        services.AddSingleton<INetworkProvider, TNetworkProvider>();
        services.AddSingleton<ILocationListenerService, TLocationListenerService>();
        services.AddSingleton<IDeviceInfoProvider, TDeviceInfoProvider>();
        services.AddSingleton<IRemoteConfigurationService, TRemoteConfigurationService>();
        services.AddSingleton<ILoadingPopupService, TLoadingPopupService>();
        services.AddSingleton<IFloatingWindowPermissionsService, TFloatingWindowPermissionsService>();
        services.AddSingleton<IFloatingWindowService, TFloatingWindowService>();
        services.AddSingleton<IFloatingWindowNotificationService, TFloatingWindowNotificationService>();
        services.AddSingleton<IBatterySettingsService, TBatterySettingsService>();
        services.AddSingleton<IIocContainerProvider, TIocContainerProvider>();
        services.AddSingleton<IManifestResourceProvider, TManifestResourceProvider>();
        
        // Returns the same collection it received, not a copy, so further registrations can be
        // chained after this call.
        return services;
    }
}
