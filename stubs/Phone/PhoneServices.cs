// Stand-in for the phone (Android host): the phone's own services behind MAUI Essentials (device, battery,
// connectivity, display, app info, preferences, file system, location), plugged in as MAUI's Android build
// plugs its Android implementations, and the phone's state the host can change ("set NAME VALUE").
using System.Globalization;
using System.Reflection;
using Android.Content;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Devices.Sensors;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;
using AndroidLocationManager = Android.Locations.LocationManager;

namespace Phone;

public static class PhoneServices
{
    public static readonly PhoneBattery Battery = new();
    public static readonly PhoneConnectivity Connectivity = new();

    /// <summary>Plugs each implementation in through the Essentials class's own (internal) SetDefault/SetCurrent.</summary>
    public static void Install(string dataFolder)
    {
        Plug(typeof(DeviceInfo), "SetCurrent", new PhoneDeviceInfo());
        Plug(typeof(Microsoft.Maui.Devices.Battery), "SetDefault", Battery);
        Plug(typeof(Microsoft.Maui.Networking.Connectivity), "SetCurrent", Connectivity);
        Plug(typeof(DeviceDisplay), "SetCurrent", new PhoneDisplay());
        Plug(typeof(AppInfo), "SetCurrent", new PhoneAppInfo());
        Plug(typeof(Preferences), "SetDefault", new PhonePreferences());
        Plug(typeof(FileSystem), "SetCurrent", new PhoneFileSystem(dataFolder));
        Plug(typeof(Geolocation), "SetDefault", new PhoneGeolocation());
        var system = new PhoneSystemUi();
        Plug(typeof(Clipboard), "SetDefault", system);
        Plug(typeof(Share), "SetDefault", system);
        Plug(typeof(Browser), "SetDefault", system);
        Plug(typeof(Launcher), "SetDefault", system);
        Plug(typeof(PhoneDialer), "SetDefault", system);
        Plug(typeof(Vibration), "SetDefault", system);
        Plug(typeof(HapticFeedback), "SetDefault", system);
        Plug(typeof(Microsoft.Maui.Accessibility.SemanticScreenReader), "SetDefault", system);
        PhoneViews.Install();
    }

    /// <summary>What the phone's own UI did for the app since the last screen (browser opened, share sheet...).</summary>
    public static List<string> Notes { get; } = new();

    private static void Note(string text)
    {
        lock (Notes) Notes.Add(text);
    }

    private static void Plug(Type essentials, string setter, object implementation) =>
        essentials.GetMethod(setter, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)!
            .Invoke(null, new[] { implementation });

    /// <summary>Changes the phone's own state; false for an unknown name.</summary>
    public static bool Set(string name, string value)
    {
        bool on = value is "1" or "on" or "true" or "yes";
        switch (name.ToLowerInvariant())
        {
            case "airplane":
                Android.Provider.Settings.Global.PutInt(null, Android.Provider.Settings.Global.AirplaneModeOn, on ? 1 : 0);
                Connectivity.Changed();
                return true;
            case "internet":
                Android.Net.ConnectivityManager.Online = on;
                Connectivity.Changed();
                return true;
            case "overlay":
                Android.Provider.Settings.OverlayPermissionGranted = on;
                return true;
            case "gps":
                AndroidLocationManager.GpsEnabled = on;
                return true;
            case "rooted":
                ShellTools.Rooted = on;
                return true;
            case "battery":
                Battery.Level = double.Parse(value, CultureInfo.InvariantCulture) / 100;
                return true;
            case "charging":
                Battery.Charging = on;
                return true;
            case "saver":
                Battery.Saver = on;
                return true;
            case "battery-optimisation":
                Android.OS.PowerManager.IgnoringBatteryOptimizations = !on;
                return true;
            case "location-permission":
                AndroidX.Core.Content.ContextCompat.LocationPermissionGranted = on;
                return true;
            case "fingerprint":
                Plugin.Fingerprint.CrossFingerprint.SensorAvailability = on
                    ? Plugin.Fingerprint.Abstractions.FingerprintAvailability.Available
                    : Plugin.Fingerprint.Abstractions.FingerprintAvailability.NoFingerprint;
                return true;
            default:
                return false;
        }
    }

    /// <summary>A physical Android phone (not an emulator), its model and maker from the Android build.</summary>
    private sealed class PhoneDeviceInfo : IDeviceInfo
    {
        public string Model => Android.OS.Build.Model;
        public string Manufacturer => Android.OS.Build.Manufacturer;
        public string Name => Android.OS.Build.Model;
        /// <summary>
        /// VersionString comes from the SDK level alone, "14" at 34 or above and "13" below, where
        /// Essentials on Android reads the release string; DeviceType is always Physical and Idiom
        /// always Phone.
        /// </summary>
        public string VersionString => ((int)Android.OS.Build.VERSION.SdkInt >= 34 ? "14" : "13");
        public Version Version => new(int.Parse(VersionString, CultureInfo.InvariantCulture), 0);
        public DevicePlatform Platform => DevicePlatform.Android;
        public DeviceIdiom Idiom => DeviceIdiom.Phone;
        public DeviceType DeviceType => DeviceType.Physical;
    }

    public sealed class PhoneBattery : IBattery
    {
        private double _level = 0.8;
        private bool _charging;
        private bool _saver;

        public double Level { get => _level; set { _level = value; InfoChanged(); } }
        public bool Charging { get => _charging; set { _charging = value; InfoChanged(); } }
        public bool Saver
        {
            get => _saver;
            set
            {
                _saver = value;
                EnergySaverStatusChanged?.Invoke(this, new EnergySaverStatusChangedEventArgs(EnergySaverStatus));
            }
        }

        public double ChargeLevel => _level;
        /// <summary>
        /// State never reports NotCharging or Unknown as the Android battery can: charging at a
        /// Level of 1 or more is Full, so Set("battery", "100") with charging on gives Full.
        /// </summary>
        public BatteryState State => _charging ? (_level >= 1 ? BatteryState.Full : BatteryState.Charging) : BatteryState.Discharging;
        public BatteryPowerSource PowerSource => _charging ? BatteryPowerSource.AC : BatteryPowerSource.Battery;
        public EnergySaverStatus EnergySaverStatus => _saver ? EnergySaverStatus.On : EnergySaverStatus.Off;
        public event EventHandler<BatteryInfoChangedEventArgs>? BatteryInfoChanged;
        public event EventHandler<EnergySaverStatusChangedEventArgs>? EnergySaverStatusChanged;

        private void InfoChanged() => BatteryInfoChanged?.Invoke(this, new BatteryInfoChangedEventArgs(ChargeLevel, State, PowerSource));
    }

    /// <summary>On Wi-Fi with internet, as the Android connectivity service says (off in airplane mode).</summary>
    public sealed class PhoneConnectivity : IConnectivity
    {
        private static bool Online =>
            Android.App.Application.Context.GetSystemService(Context.ConnectivityService) is Android.Net.ConnectivityManager manager
            && manager.ActiveNetwork != null;

        /// <summary>
        /// Any network counts as Wi-Fi here, and ConnectivityChanged is raised only through
        /// Changed, which Set calls, not by the platform's network callbacks as in Essentials.
        /// </summary>
        public IEnumerable<ConnectionProfile> ConnectionProfiles => Online ? new[] { ConnectionProfile.WiFi } : Array.Empty<ConnectionProfile>();
        public NetworkAccess NetworkAccess => Online ? NetworkAccess.Internet : NetworkAccess.None;
        public event EventHandler<ConnectivityChangedEventArgs>? ConnectivityChanged;

        public void Changed() => ConnectivityChanged?.Invoke(this, new ConnectivityChangedEventArgs(NetworkAccess, ConnectionProfiles));
    }

    private sealed class PhoneDisplay : IDeviceDisplay
    {
        public bool KeepScreenOn { get; set; }
        /// <summary>
        /// The display is fixed and never changes, so MainDisplayInfoChanged is never raised, and
        /// KeepScreenOn is only stored rather than keeping the window awake.
        /// </summary>
        public DisplayInfo MainDisplayInfo { get; } = new(1080, 2340, 2.75, DisplayOrientation.Portrait, DisplayRotation.Rotation0, 60);
        public event EventHandler<DisplayInfoChangedEventArgs>? MainDisplayInfoChanged;
    }

    /// <summary>The installed app: its package name from the Android context, its version from the app's assembly.</summary>
    private sealed class PhoneAppInfo : IAppInfo
    {
        private static Assembly App => Assembly.Load("veldeRen");

        public string PackageName => Android.App.Application.Context.PackageName!;
        public string Name => "veldeRen";
        public string VersionString => Version.ToString(3);
        public Version Version => App.GetName().Version ?? new Version(1, 0, 0);
        public string BuildString => Version.Revision > 0 ? Version.Revision.ToString(CultureInfo.InvariantCulture) : "1";
        public void ShowSettingsUI() => Note("the system settings of the app were opened");
        /// <summary>
        /// RequestedTheme is always Light and Name is fixed, where Essentials reads the system's
        /// dark-mode setting and the app's label.
        /// </summary>
        public AppTheme RequestedTheme => AppTheme.Light;
        public AppPackagingModel PackagingModel => AppPackagingModel.Packaged;
        public LayoutDirection RequestedLayoutDirection => LayoutDirection.LeftToRight;
    }

    /// <summary>The phone's clipboard, share sheet, browser, app launcher, dialer and vibration motor.</summary>
    private sealed class PhoneSystemUi : IClipboard, IShare, IBrowser, ILauncher, IPhoneDialer, IVibration, IHapticFeedback, Microsoft.Maui.Accessibility.ISemanticScreenReader
    {
        /// <summary>The screen reader with TalkBack off: nothing is spoken.</summary>
        public void Announce(string text) { }

        private string? _clip;

        public bool HasText => !string.IsNullOrEmpty(_clip);
        public event EventHandler<EventArgs>? ClipboardContentChanged;

        public Task SetTextAsync(string? text)
        {
            _clip = text;
            Note($"clipboard: \"{text}\"");
            ClipboardContentChanged?.Invoke(this, EventArgs.Empty);
            return Task.CompletedTask;
        }

        public Task<string?> GetTextAsync() => Task.FromResult(_clip);

        public Task RequestAsync(ShareTextRequest request) => Shared($"\"{request.Text}\" {request.Uri}");
        public Task RequestAsync(ShareFileRequest request) => Shared(request.File?.FullPath);
        public Task RequestAsync(ShareMultipleFilesRequest request) => Shared(string.Join(", ", request.Files?.Select(f => f.FullPath) ?? []));

        private static Task Shared(string? what)
        {
            Note($"share sheet: {what}");
            return Task.CompletedTask;
        }

        public Task<bool> OpenAsync(Uri uri, BrowserLaunchOptions options) => Opened($"browser: {uri}");
        /// <summary>
        /// CanOpenAsync always answers true and every open reports success, without asking the
        /// package manager whether an app can handle the link.
        /// </summary>
        public Task<bool> CanOpenAsync(Uri uri) => Task.FromResult(true);
        public Task<bool> OpenAsync(Uri uri) => Opened($"opened: {uri}");
        public Task<bool> OpenAsync(OpenFileRequest request) => Opened($"opened file: {request.File?.FullPath}");
        public Task<bool> TryOpenAsync(Uri uri) => Opened($"opened: {uri}");

        private static Task<bool> Opened(string what)
        {
            Note(what);
            return Task.FromResult(true);
        }

        public bool IsSupported => true;
        public void Open(string number) => Note($"dialer: {number}");
        public void Vibrate() => Note("vibrated");
        /// <summary>
        /// The duration is ignored; Cancel and Perform do nothing.
        /// </summary>
        public void Vibrate(TimeSpan duration) => Note("vibrated");
        public void Cancel() { }
        public void Perform(HapticFeedbackType type) { }
    }

    /// <summary>Preferences in Android shared preferences (kept in the data folder), values stored as invariant text.</summary>
    private sealed class PhonePreferences : IPreferences
    {
        private static ISharedPreferences Store(string? sharedName) =>
            Android.App.Application.Context.GetSharedPreferences(
                sharedName ?? Android.App.Application.Context.PackageName + ".microsoft.maui.essentials.preferences", FileCreationMode.Private)!;

        public bool ContainsKey(string key, string? sharedName = null) => Store(sharedName).Contains(key);

        public void Remove(string key, string? sharedName = null) => Store(sharedName).Edit().Remove(key).Apply();

        public void Clear(string? sharedName = null)
        {
            var editor = Store(sharedName).Edit();
            foreach (var key in Store(sharedName).All.Keys.ToList())
                editor.Remove(key);
            editor.Apply();
        }

        public void Set<T>(string key, T value, string? sharedName = null)
        {
            if (value is null)
            {
                Remove(key, sharedName);
                return;
            }
            // Every value is stored as a string, where Essentials uses typed shared-preference
            // entries; a type Essentials refuses with NotSupportedException is accepted here
            // through ToString.
            string text = value switch
            {
                DateTime dateTime => dateTime.ToBinary().ToString(CultureInfo.InvariantCulture),
                DateTimeOffset offset => offset.ToString("O", CultureInfo.InvariantCulture),
                IFormattable formattable => formattable.ToString(null, CultureInfo.InvariantCulture),
                _ => value.ToString()!,
            };
            Store(sharedName).Edit().PutString(key, text).Apply();
        }

        public T Get<T>(string key, T defaultValue, string? sharedName = null)
        {
            if (Store(sharedName).GetString(key, null) is not { } text)
                return defaultValue;
            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            object value = type == typeof(string) ? text
                : type == typeof(DateTime) ? DateTime.FromBinary(long.Parse(text, CultureInfo.InvariantCulture))
                : type == typeof(DateTimeOffset) ? DateTimeOffset.Parse(text, CultureInfo.InvariantCulture)
                : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
            return (T)value;
        }
    }

    /// <summary>The app's private folders inside the data folder; package files from the app's output folder.</summary>
    private sealed class PhoneFileSystem(string dataFolder) : IFileSystem
    {
        public string CacheDirectory => Directory.CreateDirectory(Path.Combine(dataFolder, "cache")).FullName;
        public string AppDataDirectory => Directory.CreateDirectory(Path.Combine(dataFolder, "files")).FullName;

        public Task<Stream> OpenAppPackageFileAsync(string filename) =>
            Task.FromResult<Stream>(File.OpenRead(Path.Combine(AppContext.BaseDirectory, filename)));

        public Task<bool> AppPackageFileExistsAsync(string filename) =>
            Task.FromResult(File.Exists(Path.Combine(AppContext.BaseDirectory, filename)));
    }

    /// <summary>Fixes from the Android location manager (its positions file).</summary>
    private sealed class PhoneGeolocation : IGeolocation
    {
        private Location? _last;

        /// <summary>
        /// Foreground listening is never started: StartListeningForegroundAsync answers false and
        /// LocationChanged is never raised; GetLastKnownLocationAsync returns only this object's
        /// last fix, null before the first.
        /// </summary>
        public bool IsListeningForeground => false;
        public bool IsEnabled => AndroidLocationManager.GpsEnabled;
        public event EventHandler<GeolocationLocationChangedEventArgs>? LocationChanged;
        public event EventHandler<GeolocationListeningFailedEventArgs>? ListeningFailed;

        public Task<Location?> GetLastKnownLocationAsync() => Task.FromResult(_last);

        public async Task<Location?> GetLocationAsync(GeolocationRequest request, CancellationToken cancelToken)
        {
            var manager = (AndroidLocationManager)Android.App.Application.Context.GetSystemService(Context.LocationService)!;
            var listener = new OneFix();
            // Always asks the GPS provider, whatever accuracy the request names.
            manager.RequestLocationUpdates(AndroidLocationManager.GpsProvider, 1000, 0, listener);
            try
            {
                var timeout = request.Timeout > TimeSpan.Zero ? request.Timeout : TimeSpan.FromSeconds(30);
                var fix = await listener.Fix.Task.WaitAsync(timeout, cancelToken);
                return _last = new Location(fix.Latitude, fix.Longitude, fix.Altitude)
                {
                    Accuracy = fix.Accuracy,
                    Course = fix.Bearing,
                    Speed = fix.Speed,
                    Timestamp = DateTimeOffset.FromUnixTimeMilliseconds(fix.Time),
                    IsFromMockProvider = fix.IsFromMockProvider,
                };
            }
            catch (TimeoutException)
            {
                return null;
            }
            finally
            {
                manager.RemoveUpdates(listener);
            }
        }

        public Task<bool> StartListeningForegroundAsync(GeolocationListeningRequest request) => Task.FromResult(false);

        public void StopListeningForeground() { }

        private sealed class OneFix : Java.Lang.Object, Android.Locations.ILocationListener
        {
            public TaskCompletionSource<Android.Locations.Location> Fix { get; } = new(TaskCreationOptions.RunContinuationsAsynchronously);
            public void OnLocationChanged(Android.Locations.Location location) => Fix.TrySetResult(location);
            public void OnProviderDisabled(string provider) { }
            public void OnProviderEnabled(string provider) { }
            public void OnStatusChanged(string? provider, Android.Locations.Availability status, Android.OS.Bundle? extras) { }
        }
    }
}
