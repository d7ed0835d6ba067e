/*
 * Runs the floating status window as a foreground service. On creation it registers a non-exported
 * receiver for ride-status broadcasts. Each start command posts an ongoing notification, promotes
 * the service to the foreground, and builds a fresh window seeded from the intent's ride-status
 * JSON. Destruction closes the window and unregisters the receiver. The static IsShown flag is set
 * after a successful start and cleared on destroy.
 */
using System.Diagnostics.CodeAnalysis;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using AndroidX.Core.App;
using veldeRen.Application.Models;
using Newtonsoft.Json;

namespace veldeRen.FloatingWindow;

[ExcludeFromCodeCoverage(Justification = "Not real unit testable")]
[Service(ForegroundServiceType = ForegroundService.TypeSpecialUse)]
public sealed class FloatingWindowForegroundService : Service
{
    /// <summary>
    /// The notification id given to StartForeground. Reusing it on every start keeps a single
    /// notification.
    /// </summary>
    private const int CodeForegroundService = 1003;
    private FloatingWindowManager? _floatingWindowManager;
    private FloatingWindowBroadcastReceiver? _floatingWindowBroadcastReceiver;
    private bool _disposed;
        
    /// <summary>
    /// Static, so other code can read it without a service instance.
    /// </summary>
    public static bool IsShown { get; private set; }

    public override IBinder OnBind(Intent? intent)
    {
        // Binding is not supported; the service is only started.
        return null!;
    }
        
    public override void OnCreate()
    {
        base.OnCreate();
        
        _floatingWindowBroadcastReceiver = new();
        
        using IntentFilter intentFilter = new(Constants.RideMonitorEvent);
        RegisterReceiver(_floatingWindowBroadcastReceiver, intentFilter, ReceiverFlags.NotExported);
   }

    public override StartCommandResult OnStartCommand(Intent? intent, StartCommandFlags flags, int startId)
    {
        try
        {
            // With no intent there is nothing to seed the window, so the service stops itself.
            if (intent == null)
            {
                StopSelf();
                return StartCommandResult.NotSticky;
            }

            // StartForeground runs before the window is built, so the service has already called
            // it even if building the window then throws.
            ShowNotification();
                
            InitFloatingWindowManager(intent);
                
            IsShown = true;
        }
        catch (Exception)
        {
            // A failure, such as adding an overlay without permission, stops the service and
            // leaves IsShown unchanged.
            StopSelf();
        }
            
        // NotSticky: if the process is killed, the system does not recreate the service on its
        // own.
        return StartCommandResult.NotSticky;
    }

    public override void OnDestroy()
    {
        IsShown = false;
            
        try
        {
            _floatingWindowManager?.CloseWindow();
        }
        catch (Exception)
        {
            // The window may never have been added; the receiver must still be unregistered.
        }
            
        // This runs even when closing the window threw, matching the registration in OnCreate.
        UnregisterReceiver(_floatingWindowBroadcastReceiver);
        
        base.OnDestroy();
    }

    protected override void Dispose(bool disposing)
    {
        if (_disposed)
        {
            return;
        }

        if (disposing)
        {
            _floatingWindowBroadcastReceiver?.Dispose();
             _floatingWindowManager?.Dispose();
        }

        _disposed = true;
        base.Dispose(disposing);
    }

    public void NotifyView(RideStatusDto rideStatusDto)
    {
        _floatingWindowManager?.NotifyView(rideStatusDto);
    }

    private void ShowNotification()
    {
        // The channel id is scoped to the package. Creating a channel that already exists on later
        // starts does not add another one.
        var channelId = PackageName + ".general";
        NotificationChannel chan = new(channelId, "General", NotificationImportance.Default)
        {
            LockscreenVisibility = NotificationVisibility.Public
        };
        chan.EnableLights(false);
        chan.SetShowBadge(false);
        chan.EnableVibration(false);
        chan.SetSound(null, null);

        var service = GetSystemService(NotificationService) as NotificationManager;
        service!.CreateNotificationChannel(chan);

        var notifBuilder = new NotificationCompat.Builder(this, channelId)
            .SetContentTitle("e-TOLL PL")
            .SetContentText(global::Components.MAUI.Localization.LocalizationResourceManager.Instance["FloatingIconNotificationDescription"].ToString())
            .SetSmallIcon(Resource.Drawable.velderen)
            .SetAutoCancel(false)
            .SetOngoing(true)
            .SetWhen(Java.Lang.JavaSystem.CurrentTimeMillis())
            .SetSound(null)
            .SetVibrate(null)
            .SetPriority(NotificationCompat.PriorityDefault);

        using var notification = notifBuilder.Build();
        // API 29 and later take the foreground service type as a third argument; older versions
        // use the two-argument overload.
        if ((int)Build.VERSION.SdkInt >= 29)
        {
            StartForeground(CodeForegroundService, notification, ForegroundService.TypeSpecialUse);
            return;
        }

        StartForeground(CodeForegroundService, notification);
    }

    private void InitFloatingWindowManager(Intent intent)
    {
        // Every start command makes a new manager and adds another window; the manager held before
        // is closed first.
        if (IsShown)
        {
            _floatingWindowManager?.CloseWindow();
        }
        // The previous manager is disposed even when the window was not shown, then replaced by a
        // new one.
        _floatingWindowManager?.Dispose();
        _floatingWindowManager = new();
        _floatingWindowManager.OpenWindow();
            
        // Same parsing as the broadcast receiver. Without usable JSON the window opens with its
        // default look.
        var rideStatusJson = intent.GetStringExtra(Constants.RideMonitorEvent);
        if (string.IsNullOrEmpty(rideStatusJson))
        {
            return;
        }

        var rideStatus = JsonConvert.DeserializeObject<RideStatusDto>(rideStatusJson);
        if (rideStatus == null)
        {
            return;
        }
            
        _floatingWindowManager.NotifyView(rideStatus);
    }
}
