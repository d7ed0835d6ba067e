using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using veldeRen.Application;
using veldeRen.Application.Contracts;
using veldeRen.Common.Interfaces;
using veldeRen.Components.ViewModels.Creators;
using veldeRen.Components.ViewModels.Interfaces;
using veldeRen.Configurators;
using veldeRen.Configurators.Interfaces;
using veldeRen.Contexts;
using veldeRen.Contexts.Contracts;
using veldeRen.Customs;
using veldeRen.Domain.Exceptions;
using veldeRen.Helpers;
using veldeRen.Helpers.Interfaces;
using veldeRen.Infrastructure;
using veldeRen.Infrastructure.Helpers;
using veldeRen.Infrastructure.Providers;
using veldeRen.Navigation;
using veldeRen.Navigation.Interfaces;
using veldeRen.Popups;
using veldeRen.Popups.AvailableRideTypes;
using veldeRen.Popups.ChargerRecommendation;
using veldeRen.Popups.Common;
using veldeRen.Popups.DeviceIdAssociation;
using veldeRen.Popups.Interfaces;
using veldeRen.Popups.LanguageConfirmation;
using veldeRen.Popups.Loading;
using veldeRen.Popups.Logout;
using veldeRen.Popups.Messages;
using veldeRen.Popups.Notification;
using veldeRen.Popups.Payments;
using veldeRen.Popups.Ride;
using veldeRen.Popups.RideHistory;
using veldeRen.Popups.Sent;
using veldeRen.Popups.SystemState;
using veldeRen.Services;
using veldeRen.Services.Interfaces;
using veldeRen.ViewModels;
using veldeRen.ViewModels.Account;
using veldeRen.ViewModels.Common;
using veldeRen.ViewModels.Configuration;
using veldeRen.ViewModels.Messages;
using veldeRen.ViewModels.Payments;
using veldeRen.ViewModels.Ride;
using veldeRen.ViewModels.RideHistory;
using veldeRen.ViewModels.Security;
using veldeRen.ViewModels.Security.PinReset;
using veldeRen.ViewModels.Sent;
using veldeRen.ViewModels.Settings;
using veldeRen.ViewModels.Vehicle;
using veldeRen.ViewModels.ZslObu.Monitoring;
using FluentValidation;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Hosting;
using Microsoft.Maui.LifecycleEvents;
using Mopups.Interfaces;
using Mopups.Services;
using Plugin.Firebase.Analytics;
using Plugin.Firebase.Auth;
using Plugin.Firebase.CloudMessaging;
using Plugin.Firebase.Crashlytics;
using Plugin.Firebase.RemoteConfig;
using Prism;
using Prism.Ioc;
using Prism.Navigation;
using CommunityToolkit.Maui;
using Components.MAUI;
using Mopups.Hosting;

#if ANDROID
using Android.Runtime;
using Plugin.Firebase.Core.Platforms.Android;
#endif

namespace veldeRen;

[ExcludeFromCodeCoverage]
public static class MauiProgram
{
    private const string ValidatorName = "Validator";
    private const string NetworkProbeUrlKey = "NETWORK_PROBE_URL";

    public static MauiApp CreateMauiApp()
    {
        var builder = MauiApp.CreateBuilder();

        builder
            .UseMauiApp<App>()
            .UsePrism(prism => prism
                .RegisterTypes(RegisterTypes)
                .OnAppStart(OnAppStartNavigationAsync))
            .UseMauiCommunityToolkit()
            .ConfigureMopups()
            .UseMauiMaps()
            .UseLocalNotification()
            .UseComponentsMaui(clientAppLocalizationResourceManager: Resources.Localization.Localization.ResourceManager)
            .ConfigureFonts(RegisterFonts)
            .RegisterFirebaseServices();

        ConfigureServices(builder.Services);

        return builder.Build();
    }

    private static void RegisterTypes(IContainerRegistry containerRegistry)
    {
        RegisterValidators(containerRegistry);
        RegisterDependencies(containerRegistry);
        RegisterViews(containerRegistry);
    }

    private static void RegisterValidators(IContainerRegistry containerRegistry)
    {
    }

    private static void RegisterDependencies(IContainerRegistry containerRegistry)
    {
        // Common
        containerRegistry.RegisterScoped<IMainThread, Common.MainThread>();
        
        // Services
        containerRegistry.RegisterScoped<IPermissionsService, PermissionsService>();
        
        // Navigation Services
        containerRegistry.RegisterScoped<Navigation.Interfaces.INavigation, Navigation.Navigation>();
        containerRegistry.RegisterScoped<INavigationStackService, NavigationStackService>();
        containerRegistry.RegisterScoped<IETollNavigationService, VeldeRenNavigationService>();
        containerRegistry.RegisterScoped<IETollPopupNavigationService, VeldeRenPopupNavigationService>();
        
        // Helpers
        containerRegistry.RegisterScoped<IDisableMultipleTapHelper, DisableMultipleTapHelper>();
        containerRegistry.RegisterScoped<IMessageHelper, MessageHelper>();
        
        containerRegistry.RegisterScoped<IErrorNavigationService, ErrorNavigationService>();
        containerRegistry.RegisterScoped<IRideConfigurationNavigationService, RideConfigurationNavigationService>();
        containerRegistry.RegisterScoped<IAppConfigurator, AppConfigurator>();
        containerRegistry.RegisterSingleton<IPageBehaviorService, PageBehaviorService>();
        containerRegistry.RegisterSingleton<IPopupNavigation>(_ => MopupService.Instance);
        containerRegistry.RegisterSingleton<IMessagesContext, MessagesContext>();
        containerRegistry.RegisterSingleton<IKeyboardBehaviorService, KeyboardBehaviorService>();
        
        RegisterPopupsCreators(containerRegistry);
        RegisterComponentVMsCreators(containerRegistry);
    }

    private static void RegisterPopupsCreators(IContainerRegistry containerRegistry)
    {
        // Interface popups
        containerRegistry.RegisterScoped<IPopupCreator<SafetyWarningPopup>, SafetyWarningPopupCreator>();
        containerRegistry.RegisterScoped<IPopupCreator<DeviceIdAssociationPopup>, DeviceIdAssociationPopupCreator>();
        containerRegistry.RegisterScoped<IPopupCreator<LogoutConfirmationPopup>, LogoutConfirmationPopupCreator>();
        containerRegistry.RegisterScoped<IPopupCreator<PaymentCancelledPopup>, PaymentCancelledPopupCreator>();
        containerRegistry.RegisterScoped<IPopupCreator<PaymentTimeoutPopup>, PaymentTimeoutPopupCreator>();
        containerRegistry.RegisterScoped<ILanguageConfirmationPopupCreator, LanguageConfirmationPopupCreator>();
        containerRegistry.RegisterScoped<INotificationPopupCreator, NotificationPopupCreator>();
        containerRegistry.RegisterScoped<IGenericPopupCreator, GenericPopupCreator>();
        
        //Messages context menu
        containerRegistry.RegisterScoped<IPopupCreator<MessagesContextMenuPopup>, MessagesContextMenuCreator>();

        //Ride Configuration Popups
        containerRegistry.RegisterScoped<IPopupCreator<AvailableRideTypesPopup>, AvailableRideTypesPopupCreator>();
        containerRegistry.RegisterScoped<IParameterizablePopupCreator<GenericRideIssuePopup>, GenericRideIssuePopupCreator>();
        containerRegistry.RegisterScoped<IParameterizablePopupCreator<SentActionsPopup>, SentActionsPopupCreator>();
        
        //Loading Popup
        containerRegistry.RegisterScoped<ILoadingPopupCreator, LoadingPopupCreator>();
        
        //Filters Popups
        containerRegistry.RegisterSingleton<IParameterizablePopupCreator<RideHistoryFiltersPopup>, RideHistoryFiltersPopupCreator>();
        
        //System State Popup
        containerRegistry.RegisterScoped<IPopupCreator<SystemStatePopup>, SystemStatePopupCreator>();
        
        //Charger Recommendation Popup
        containerRegistry.RegisterScoped<IPopupCreator<ChargerRecommendationPopup>, ChargerRecommendationPopupCreator>();
    }



    private static void RegisterComponentVMsCreators(IContainerRegistry containerRegistry)
    {
        // Interface component VMs
        containerRegistry.RegisterScoped<IDeviceIdentifierComponentVMCreator, DeviceIdentifierComponentVmVmCreator>();
        containerRegistry.RegisterScoped<ILocalizationDataSentStatusComponentVMCreator, LocalizationDataSentStatusComponentVMCreator>();
    }

    private static void RegisterViews(IContainerRegistry containerRegistry)
    {
        //Root
        containerRegistry.RegisterForNavigation<RootPage>();
        
        //Home
        containerRegistry.RegisterForNavigation<Views.Home, HomeVM>();
        
        //Payments
        containerRegistry.RegisterForNavigation<Views.Payments.PaymentView, PaymentVM>();

        //Configuration
        containerRegistry.RegisterForNavigation<Views.Configuration.LanguageChoice, LanguageChoiceVM>();
        containerRegistry.RegisterForNavigation<Views.Common.AppInfo, AppInfoVM>();
        containerRegistry.RegisterForNavigation<Views.Configuration.RegulationsAndSecurity, RegulationsAndSecurityVM>();
        containerRegistry.RegisterForNavigation<Views.Configuration.SetPassword, SetPasswordVM>();
        containerRegistry.RegisterForNavigation<Views.Configuration.SetPin, SetPinVM>();
        containerRegistry.RegisterForNavigation<Views.Configuration.ConfigurationComplete, ConfigurationCompleteVM>();
        
        //Security
        containerRegistry.RegisterForNavigation<Views.Security.Authentication, AuthenticationVM>();
        containerRegistry.RegisterForNavigation<Views.Security.PinReset.ProvidePassword, ProvidePasswordVM>();

        //Startup Actions
        containerRegistry.RegisterForNavigation<Views.Common.StartupActions, StartupActionsVM>();
        
        //Website
        containerRegistry.RegisterForNavigation<Views.Common.Website, WebsiteVM>();
         
        //Settings
        containerRegistry.RegisterForNavigation<Views.Settings.ThemeSet, ThemeSetVM>();
        containerRegistry.RegisterForNavigation<Views.Settings.SupportSent, SupportSentVM>();
        containerRegistry.RegisterForNavigation<Views.Settings.Settings, SettingsVM>();
        containerRegistry.RegisterForNavigation<Views.Settings.About, AboutVM>();
        containerRegistry.RegisterForNavigation<Views.Settings.SupportVeldeRen, SupportVeldeRenVM>();
        containerRegistry.RegisterForNavigation<Views.Settings.SecurityOptions, SecurityOptionsVM>();
        
        //Account
        containerRegistry.RegisterForNavigation<Views.Account.BillingAccountList, BillingAccountListVM>();
        containerRegistry.RegisterForNavigation<Views.Account.BillingAccountDetails, BillingAccountDetailsVM>();
        containerRegistry.RegisterForNavigation<Views.Account.VehicleList, VehicleListVM>();
        containerRegistry.RegisterForNavigation<Views.Account.VehicleDetails, VehicleDetailsVM>();
        containerRegistry.RegisterForNavigation<Views.Account.BillingAccountRecharge, BillingAccountRechargeVM>();
        
        //Payments
        containerRegistry.RegisterForNavigation<Views.Payments.PaymentResult, PaymentResultVM>();
        
        //Messages
        containerRegistry.RegisterForNavigation<Views.Messages.Messages, MessagesVM>();
        containerRegistry.RegisterForNavigation<Views.Common.Error, ErrorVM>();
        containerRegistry.RegisterForNavigation<Views.Messages.MessageDetails, MessageDetailsVM>();

        // Ride - Configuration
        containerRegistry.RegisterForNavigation<Views.Ride.RideConfiguration, RideConfigurationVM>();

        // Localization
        containerRegistry.RegisterForNavigation<Views.Sent.List, ListVM>(ListVM.NavigationId);
        containerRegistry.RegisterForNavigation<Views.Vehicle.Choose, ChooseVM>(ChooseVM.NavigationId);
        containerRegistry.RegisterForNavigation<Views.Sent.Localization, LocalizationVM>(LocalizationVM.NavigationId);
        containerRegistry.RegisterForNavigation<Views.Sent.Details, DetailsVM>(DetailsVM.NavigationId);
        containerRegistry.RegisterForNavigation<Views.Sent.SelectableSentList, SelectableSentListVM>();
        
        // Toll - RideInProgress
        containerRegistry.RegisterForNavigation<Views.Ride.RideInProgress, RideInProgressVM>();
        containerRegistry.RegisterForNavigation<Views.Ride.OngoingRideMap, OngoingRideMapVM>();
        
        //Authorized
        containerRegistry.RegisterForNavigation<Views.Sent.ListOfActive, ListOfActiveVM>(ListOfActiveVM.NavigationId);
        
        //ZslObu - Locator
        containerRegistry.RegisterForNavigation<Views.ZslObu.Locator.Choose, ViewModels.ZslObu.Locator.ChooseVM>(ViewModels.ZslObu.Locator.ChooseVM.NavigationId);
        
        //ZslObu - Monitoring
        containerRegistry.RegisterForNavigation<Views.ZslObu.Monitoring.Configuration, ConfigurationVM>(ConfigurationVM.NavigationId);
        
        //ZslObu - Monitoring
        containerRegistry.RegisterForNavigation<Views.ZslObu.Monitoring.InProgress, InProgressVM>(InProgressVM.NavigationId);
        
        //Ride History - List
        containerRegistry.RegisterForNavigation<Views.Ride.RideHistoryList, RideHistoryListVM>();
        
        //Ride History - Ride Details
        containerRegistry.RegisterForNavigation<Views.RideHistory.RideHistoryDetails, RideHistoryDetailsVM>();

        // Ride - Summary
        containerRegistry.RegisterForNavigation<Views.Ride.RideSummary, RideSummaryVM>();

        //Common
        containerRegistry.RegisterForNavigation<Views.Common.NewRegulations, NewRegulationsVM>();
        containerRegistry.RegisterForNavigation<Views.Settings.FloatingWindowOptions, FloatingWindowOptionsVM>();
        containerRegistry.RegisterForNavigation<Views.Common.EnvironmentSet, EnvironmentSetVM>();
        containerRegistry.RegisterForNavigation<Views.Common.NewVersionExists, NewVersionExistsVM>();
        
        //Sent
        containerRegistry.RegisterForNavigation<Views.Sent.SentMap, SentMapVM>(SentMapVM.NavigationId);
    }
    
    private static async Task OnAppStartNavigationAsync(IContainerProvider containerProvider,
        INavigationService navigationService)
    {
        var settingsService = containerProvider.Resolve<Application.Contracts.ISettings>();
        var businessNumber = settingsService.BusinessNumber;

        if (!string.IsNullOrEmpty(businessNumber))
        {
            CrossFirebaseCrashlytics.Current.SetUserId(businessNumber);
        }

        var themeService = containerProvider.Resolve<Application.Contracts.IApplicationThemeService>();
        themeService.SetTheme(settingsService.SelectedThemeOption);

        settingsService.DeviceLanguageCode = System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;

        SetRunInBackgroundChangeEvents(containerProvider);

        await navigationService
            .CreateBuilder()
            .AddNavigationPage()
            .AddSegment<Views.Common.StartupActions>()
            .NavigateAsync();
    }

    private static void SetRunInBackgroundChangeEvents(IContainerProvider containerProvider)
    {
        var navigationStackService = containerProvider.Resolve<INavigationStackService>();
        var applicationStateService = containerProvider.Resolve<Application.Contracts.Infrastructure.IApplicationStateService>();
        var semaphoreHelper = containerProvider.Resolve<Application.Contracts.Helpers.ISemaphoreHelper>();
        var loggingService = containerProvider.Resolve<Application.Contracts.Infrastructure.ILoggingService>();
        var backgroundStatusProvider = containerProvider.Resolve<Application.Contracts.Providers.IBackgroundStatusProvider>();
        
        backgroundStatusProvider.IsRunningInBackgroundChanged += async (_, runningInBackground) =>
        {
            if (runningInBackground)
            {
                semaphoreHelper.Release();
                
                ApplicationCommand.UnsetExecutionState();
            }
            else if (navigationStackService.GetCurrentPage()?.GetType() != typeof(Views.Ride.RideInProgress))
            {
                try
                {
                    await applicationStateService.NewRegulationsOrVersionExistsAsync();
                }
                catch (AppVersionCheckException appVersionCheckException)
                {
                    await loggingService.LogErrorAsync(
                        appVersionCheckException,
                        "New version check requested while returning to app, before configure was called.");
                }
            }
        };
    }

    private static void ConfigureServices(IServiceCollection serviceCollection)
    {
        var applicationAssembly = System.Reflection.Assembly.Load("veldeRen");

        serviceCollection.AddApplicationServices(applicationAssembly);
         
        serviceCollection.AddInfrastructureServices<
            Providers.UniqueDeviceIdProvider,
            Services.SafeStoreService,
            Services.RsaService,
            Services.AnalyticsService,
            Services.CloudMessagingService,
            Providers.VersioningProvider,
            Services.LocalizationPermissionsService,
            Services.ApplicationPackageIdService,
            Services.FingerprintBiometricsService,
            Services.VeldeRenDialogService,
            Services.WebBrowserService,
            Services.ClipboardService,
            Services.SharingService,
            Services.FirebaseMessagingService,
            Services.ApplicationThemeService,
            Services.PhoneDialerService,
            Services.ApplicationStoreService,
            Providers.AccessibilityDeclarationUrlProvider,
            Services.TimeConsumingOperationService,
            Services.NotificationsService,
            Services.LocalNotificationsService,
            Services.NotificationsPermissionsService,
            NotificationsHelper,
            BusinessNumberRegisteredNotificationCreator,
            Services.DeviceSettingsService,
            Services.RideConfigurationPopupsService,
            Services.RecentVehiclePopupsService,
            Services.RidePopupsService,
            Providers.ReadableDateProvider,
            Services.MigrationService,
            Providers.AirplaneModeProvider,
            Services.RideNotificationsService,
            Services.ZslObuMonitoringNotificationsService,
            Providers.BackgroundFetchFlagProvider,
            LoadingPopupModelCreator,
            Services.LoggingService,
            Services.EnvironmentIntegrityService,
            Providers.NetworkConnectivityStatusProvider,
            Services.AppSettingsService,
            Providers.BatteryProvider,
            Providers.GpsProvider,
            Providers.ApplicationVersionProvider,
            Providers.NetworkProvider,
            Services.LocationListenerService,
            Providers.DeviceInfoProvider,
            Services.RemoteConfigurationService,
            Services.LoadingPopupService,
            Services.FloatingWindowPermissionsService,
            Services.FloatingWindowService,
            Services.FloatingWindowNotificationService,
            Services.BatterySettingsService,
            Providers.PrismDryIocProvider,
            BackendInitializationHelper,
            Services.BiometricsPopupService,
            Services.MinimumSystemVersionService,
            Providers.ManifestResourceProvider,
            Providers.RegulationsUrlProvider
            >(new RepositoryEncryptionService(new Infrastructure.Settings(new
                    Services.SafeStoreService()),new RsaService(new JsonSerializationProvider())),
               new Services.OptionalDatabaseFileNameService());
        
        // Register FluentValidation validators from the veldeRen assembly
        serviceCollection.AddValidatorsFromAssembly(System.Reflection.Assembly.GetExecutingAssembly());
        
        // The internet check requests the address the settings give.
        ExternalConnector.ExternalConnector.Instance
            .SetNetworkProbeAddress(new Uri(new Services.AppSettingsService().GetConfigValue(NetworkProbeUrlKey)))
            .Build(serviceCollection);
    }
    
    private static void RegisterFonts(IFontCollection fonts)
    {
        fonts.AddFont("Montserrat-Regular.ttf", "MontserratRegular");
        fonts.AddFont("Montserrat-Bold.ttf", "MontserratBold");
        fonts.AddFont("Montserrat-ExtraBold.ttf", "MontserratExtraBold");
        fonts.AddFont("Montserrat-SemiBold.ttf", "MontserratSemiBold");
        fonts.AddFont("Montserrat-Medium.ttf", "MontserratMedium");
    }
    
    private static MauiAppBuilder RegisterFirebaseServices(this MauiAppBuilder builder)
    {
#if ANDROID
        builder.ConfigureLifecycleEvents(events =>
        {
            events.AddAndroid(android => android.OnCreate((activity, _) =>
                {
                    CrossFirebase.Initialize(activity);
                    CrossFirebaseCrashlytics.Current.SetCrashlyticsCollectionEnabled(true);
                    CrossFirebaseCrashlytics.Current.SendUnsentReports();
                    FirebaseAnalyticsImplementation.Initialize(activity);
                    AndroidEnvironment.UnhandledExceptionRaiser += OnUnhandledExceptionRaiser;
                }
            ));
        });
#endif
        builder.Services.AddSingleton<IFirebaseCrashlytics>(_ => CrossFirebaseCrashlytics.Current);
        builder.Services.AddSingleton<IFirebaseAnalytics>(_ => CrossFirebaseAnalytics.Current);
        builder.Services.AddSingleton<IFirebaseAuth>(_ => CrossFirebaseAuth.Current);
        builder.Services.AddSingleton<IFirebaseCloudMessaging>(_ => CrossFirebaseCloudMessaging.Current);
        builder.Services.AddSingleton<IFirebaseRemoteConfig>(_ => CrossFirebaseRemoteConfig.Current);

        return builder;
    }
    
#if ANDROID
    private static void OnUnhandledExceptionRaiser(object? sender, RaiseThrowableEventArgs? args)
    {
        if (args?.Exception is not {} exception)
        {
            return;
        }
        
        RecordException(exception);
    }
#endif
    
    private static void RecordException(string message, string stackTrace)
    {
        CrossFirebaseCrashlytics.Current.SetCustomKey("Message", message ?? string.Empty);
        CrossFirebaseCrashlytics.Current.SetCustomKey("StackTrace", stackTrace ?? string.Empty);
        CrossFirebaseCrashlytics.Current.RecordException(new Exception("Unknown exception type"));
    }

    private static void RecordException(Exception exception)
    {
        CrossFirebaseCrashlytics.Current.SetCustomKey("Message", exception?.Message ?? string.Empty);
        CrossFirebaseCrashlytics.Current.SetCustomKey("StackTrace", exception?.StackTrace ?? string.Empty);
        CrossFirebaseCrashlytics.Current.RecordException(exception);
    }
}
