/*
 * Hosts the MAUI app as its single-task launcher activity and wires Android platform concerns into
 * it. On creation it registers the back-press callback before the base activity is created,
 * forwards launch intents to Firebase messaging, creates a notification channel, applies
 * theme-dependent window and system bar colours, and starts watching the airplane mode setting.
 * Location tracking runs as a service that is started and stopped through one shared intent field.
 * A floating window service is started when the activity stops and stopped on restart or destroy,
 * and destroying it during a ride stops tracking and quits the app.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using AndroidX.Activity;
using AndroidX.Core.View;
using AndroidX.Lifecycle;
using CommunityToolkit.Maui;
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Callbacks;
using veldeRen.Domain.Enums;
using veldeRen.Observers;
using veldeRen.Services;
using Microsoft.Maui.Platform;
using Plugin.Fingerprint;
using Plugin.Firebase.CloudMessaging;
using Prism.Ioc;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen;

[ExcludeFromCodeCoverage]
[Activity(Theme = "@style/Maui.SplashTheme", MainLauncher = true, LaunchMode = LaunchMode.SingleTask, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize | ConfigChanges.Density)]
public class MainActivity : MauiAppCompatActivity
{
    /// <summary>
    /// Guards Dispose so cleanup runs only once.
    /// </summary>
    private bool _disposed;
    private AirplaneModeObserver _airplaneModeObserver;
    private IEnvironmentIntegrityService _environmentIntegrityService;
    private BackPress _backPressedCallback;
    private Intent _locationServiceIntent;
    private Handler _mainThreadMessageLoopHandler;

    public void StartMonitoringLocation()
    {
        // The main-looper handler is created lazily on first use and then reused.
        if (_mainThreadMessageLoopHandler == null && Looper.MainLooper != null)
        {
            _mainThreadMessageLoopHandler = new Handler(Looper.MainLooper);
        }

        // Post returns true when the start was queued on the main thread; if there is no handler
        // or Post fails, the service is started directly on the calling thread.
        if (_mainThreadMessageLoopHandler?.Post(StartLocationServiceIntent) is bool postResult &&
            postResult)
        {
            return;
        }

        StartLocationServiceIntent();
    }

    public void StopMonitoringLocation()
    {
        // Stops the service through the intent that started it if there is one; otherwise it
        // builds and keeps an intent for the LocationService component, which StopService matches
        // by component.
        if (_locationServiceIntent != null)
        {
            StopService(_locationServiceIntent);
            return;
        }

        _locationServiceIntent = new Intent(this, typeof(LocationService));
        StopService(_locationServiceIntent);
    }

    public override void OnBackPressed()
    {
        _backPressedCallback.HandleOnBackPressed();
    }

    public void OnBackPressedBase()
    {
        base.OnBackPressed();
    }

    protected override void OnCreate(Bundle? savedInstanceState)
    {
        // The fingerprint plugin obtains the current activity through this callback.
        CrossFingerprint.SetCurrentActivityResolver(() => this);

        // This sets _backPressedCallback before base.OnCreate; OnBackPressed and Dispose
        // dereference it without a null check, so they rely on OnCreate having run.
        SetSystemCallbacks();

        base.OnCreate(savedInstanceState);

        // Passes the launch intent to Firebase messaging; OnNewIntent does the same for intents
        // delivered to the already running single-task instance.
        HandleIntent(Intent);

        CreateNotificationChannelIfNeeded();

        FirebaseCloudMessagingImplementation.SmallIconRef = 2131230848;
        KeyboardBehaviorService.Init(this);
        SetAppColors();

        // The observer reports airplane mode changes to OnAirplaneModeChanged; it is unregistered
        // in OnDestroy and disposed in Dispose.
        _airplaneModeObserver = new AirplaneModeObserver(this, OnAirplaneModeChanged);
        ContentResolver.RegisterContentObserver(Android.Provider.Settings.Global.GetUriFor(Android.Provider.Settings.Global.AirplaneModeOn), true, _airplaneModeObserver);
    }
    /// <summary>
    /// Starts the floating window service whenever the activity is stopped; a
    /// ContainerResolutionException is ignored.
    /// </summary>
    protected override void OnStop()
    {
        base.OnStop();
        try
        {
            IFloatingWindowService floatingWindowService = Prism.Ioc.ContainerLocator.Container.Resolve<IFloatingWindowService>();
            floatingWindowService.StartService();
        }
        catch (ContainerResolutionException ex) { }
    }

    /// <summary>
    /// Coming back to the foreground stops the floating window service started in OnStop.
    /// </summary>
    protected override void OnRestart()
    {
        base.OnRestart();

        try
        {
            IFloatingWindowService floatingWindowService = Prism.Ioc.ContainerLocator.Container.Resolve<IFloatingWindowService>();
            floatingWindowService.StopService();
        }
        catch (ContainerResolutionException ex)
        {
        }
    }

    protected override void OnDestroy()
    {
        // Records whether a ride was in progress so the app can be quit after the base destroy has
        // run; any exception from the ride check is only written to the console.
        bool hadOngoingRide = false;
        try
        {
            if (Prism.Ioc.ContainerLocator.Container.Resolve<IRideConfigurationService>()?.GetRideConfiguration()?.DuringRide == true)
            {
                hadOngoingRide = true;
                StopMonitoringLocation();
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
        }

        if (_airplaneModeObserver != null)
        {
            ContentResolver?.UnregisterContentObserver(_airplaneModeObserver);
        }

        base.OnDestroy();

        try
        {
            IFloatingWindowService floatingWindowService = Prism.Ioc.ContainerLocator.Container.Resolve<IFloatingWindowService>();
            floatingWindowService.StopService();
        }
        catch (ContainerResolutionException ex)
        {
        }
        // For example, destroying while DuringRide is true stops location tracking, unregisters
        // the observer, runs the base destroy, stops the floating window and then quits the
        // application.
        if (hadOngoingRide)
        {
            Microsoft.Maui.Controls.Application.Current?.Quit();
        }
    }

    protected override void OnNewIntent(Intent? intent)
    {
        base.OnNewIntent(intent);
        HandleIntent(intent);
    }

    protected override void Dispose(bool disposing)
    {
        // Repeated calls return early; managed members are released only when disposing is true,
        // and the flag is set before the base call.
        if (_disposed)
            return;

        if (disposing)
        {
            // _airplaneModeObserver and _backPressedCallback are expected to have been created in
            // OnCreate.
            _airplaneModeObserver.Dispose();
            _locationServiceIntent?.Dispose();
            _backPressedCallback.Dispose();
            _mainThreadMessageLoopHandler?.Dispose();
        }

        _disposed = true;
        base.Dispose(disposing);
    }

    private void StartLocationServiceIntent()
    {
        // Each start creates a new intent and replaces the field that StopMonitoringLocation uses.
        _locationServiceIntent = new Intent(this, typeof(LocationService));

        // On API level 30 and above the service is started as a foreground service; below that, as
        // an ordinary service.
        if ((int)Build.VERSION.SdkInt >= 30)
            StartForegroundService(_locationServiceIntent);
        else
            StartService(_locationServiceIntent);
    }

    private void SetAppColors()
    {
        // Applies the current theme once, then reapplies it on every theme change; a new handler
        // is subscribed each time this method runs.
        var currentTheme = Microsoft.Maui.Controls.Application.Current!.RequestedTheme;

        SetCorrectThemeColors(currentTheme);

        Microsoft.Maui.Controls.Application.Current.RequestedThemeChanged += (_, e) =>
        {
            SetCorrectThemeColors(e.RequestedTheme);
        };
    }

    private void SetCorrectThemeColors(AppTheme currentTheme)
    {
        using ColorDrawable oledDarkBackground = new(global::Android.Graphics.Color.ParseColor("#16181F"));
        using ColorDrawable lightBackground = new(global::Android.Graphics.Color.White);
        // The Dark theme gets the dark drawable; any other value, including Unspecified, gets
        // white.
        Window!.SetBackgroundDrawable(currentTheme == AppTheme.Dark ? oledDarkBackground : lightBackground);

        // Set status bar color manually
        if (Microsoft.Maui.Controls.Application.Current!.Resources.TryGetValue("DarkThemePrimaryTextColor", out var oledDarkColorObj) &&
                Microsoft.Maui.Controls.Application.Current!.Resources.TryGetValue("DarkThemeColor", out var darkColorObj))
        {
            // Both resources must exist and be MAUI Colors, or the bar colours stay as they are;
            // the Light theme uses DarkThemePrimaryTextColor for both bars, and any other theme
            // uses DarkThemeColor.
            if (oledDarkColorObj is Microsoft.Maui.Graphics.Color oledDarkColor
                && darkColorObj is Microsoft.Maui.Graphics.Color darkColor)
            {
                Window!.SetStatusBarColor(currentTheme == AppTheme.Light ?
                    oledDarkColor.ToPlatform() : darkColor.ToPlatform());

                Window!.SetNavigationBarColor(currentTheme == AppTheme.Light ?
                    oledDarkColor.ToPlatform() : darkColor.ToPlatform());
            }
        }

        SetCorrectThemeApperanceFlags(currentTheme);
    }

    private void SetCorrectThemeApperanceFlags(AppTheme currentTheme)
    {
        // For Android 11 (API level 30+), use WindowInsetsController
        if ((int)Build.VERSION.SdkInt >= 30)
        {
            // Without an insets controller, no appearance flags are changed.
            IWindowInsetsController? insetsController = Window!.InsetsController;
            if (insetsController == null)
                return;

            // The same value serves as both flags and mask, so Light sets those bits and Dark
            // clears them by passing 0 with that mask; Unspecified changes nothing.
            int statusBarAppearanceLightFlag = 24;
            switch (currentTheme)
            {
                case AppTheme.Light:
                    insetsController.SetSystemBarsAppearance(
                        statusBarAppearanceLightFlag,
                        statusBarAppearanceLightFlag);
                    break;
                case AppTheme.Dark:
                    insetsController.SetSystemBarsAppearance(
                        0,
                        statusBarAppearanceLightFlag);
                    break;
            }
        }
        // For Android 10 and below, use SystemUiFlags
        else
        {
            // For Light the light status and navigation bar flags are OR-ed in, and for Dark they
            // are masked out, leaving other UI flags untouched.
            SystemUiFlags statusBarAppearanceLightFlagCompat =
                SystemUiFlags.LightStatusBar | SystemUiFlags.LightNavigationBar;
            switch (currentTheme)
            {
                case AppTheme.Light:
                    Window!.DecorView.SystemUiFlags |= statusBarAppearanceLightFlagCompat;
                    break;
                case AppTheme.Dark:
                    Window!.DecorView.SystemUiFlags &= ~statusBarAppearanceLightFlagCompat;
                    break;
            }
        }
    }

    private static void HandleIntent(Intent? intent)
    {
        FirebaseCloudMessagingImplementation.OnNewIntent(intent);
    }

    private void CreateNotificationChannelIfNeeded()
    {
        // Notification channels exist only from Android O, so earlier versions return without
        // creating one.
        if ((int)Build.VERSION.SdkInt < Build.VERSION_CODES.O)
        {
            return;
        }

        if (GetSystemService(NotificationService) is not NotificationManager manager)
        {
            return;
        }

        // For example, a package named a.b gets the channel id a.b.general; Firebase is pointed at
        // this id only once the channel has been created.
        string channelId = PackageName + ".general";
        NotificationChannel channel =
            new(channelId, "General", NotificationImportance.Default);

        // The using statement disposes the channel wrapper after it has been registered with the
        // manager.
        using var commonChannel = channel;
        manager.CreateNotificationChannel(channel);
        FirebaseCloudMessagingImplementation.ChannelId = channelId;
    }

    private void SetSystemCallbacks()
    {
        _backPressedCallback = new BackPress(this);
        OnBackPressedDispatcher.AddCallback(this, _backPressedCallback);
    }

    private void OnAirplaneModeChanged(bool isEnabled)
    {
        // Only switching airplane mode on is acted on; the integrity service is resolved on first
        // use and cached, and its async handler is waited on synchronously inside the observer
        // callback.
        if (!isEnabled)
            return;

        _environmentIntegrityService ??= ContainerLocator.Current.Resolve<IEnvironmentIntegrityService>();
        _environmentIntegrityService.HandleEnvironmentIntegrityBreakAsync(EnvironmentIntegrityBreakType.AirplaneModeOn).Wait();
    }
}
