// Stand-in for the parts of Mono.Android the app's own Android code runs on: services and their notifications,
// broadcast receivers, shared preferences kept as files in the app's data folder, system settings the phone
// can change (airplane mode, overlay permission...) with content observers told of each change, the location
// manager (its fixes come from a file of positions), the power manager and the Build values of a real device.
using System.Text.Json;
using Android.Content;
using Android.OS;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string? Theme { get; set; }
        public bool MainLauncher { get; set; }
        public Android.Content.PM.LaunchMode LaunchMode { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public string? Name { get; set; }
        public Android.Content.PM.ForegroundService ForegroundServiceType { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) => Actions = actions;
        public string[] Actions { get; }
    }

    public enum Result
    {
        Canceled = 0,
        Ok = -1,
    }

    public enum StartCommandResult
    {
        NotSticky = 2,
        Sticky = 1,
    }

    [Flags]
    public enum StartCommandFlags
    {
        Redelivery = 1,
        Retry = 2,
    }

    /// <summary>A service: started with Context.StartService, it is created once and told of every start.</summary>
    public abstract class Service : ContextWrapper
    {
        public int ForegroundId { get; private set; }
        public Notification? ForegroundNotification { get; private set; }
        public bool IsStopped { get; private set; }

        public virtual void OnCreate() { }
        public virtual StartCommandResult OnStartCommand(Intent? intent, StartCommandFlags flags, int startId) => StartCommandResult.Sticky;
        public abstract IBinder? OnBind(Intent? intent);
        public virtual void OnDestroy() { }

        /// <summary>
        /// This only records the id and notification, and nothing is posted. Android posts the
        /// notification and makes the service a foreground one.
        /// </summary>
        public void StartForeground(int id, Notification notification) => (ForegroundId, ForegroundNotification) = (id, notification);

        /// <summary>
        /// The type is dropped here. Android 14 checks it against the types the manifest declares
        /// for the service and throws when they do not match.
        /// </summary>
        public void StartForeground(int id, Notification notification, Android.Content.PM.ForegroundService foregroundServiceType) =>
            StartForeground(id, notification);

        public void StopSelf() => StopService(new Intent(this, GetType()));

        internal void MarkStopped() => IsStopped = true;
    }

    /// <summary>A service that handles each start intent on a worker thread.</summary>
    public abstract class IntentService : Service
    {
        public override StartCommandResult OnStartCommand(Intent? intent, StartCommandFlags flags, int startId)
        {
            // Each intent gets its own Task.Run, so intents run at the same time and in any order,
            // and the service never stops itself. Android's IntentService handles them one at a
            // time, in order, on a single worker thread, and calls stopSelf once its queue is
            // empty.
            _ = Task.Run(() => OnHandleIntent(intent));
            return StartCommandResult.NotSticky;
        }

        protected abstract void OnHandleIntent(Intent? intent);
    }

    public enum NotificationImportance
    {
        Default = 3,
        Max = 5,
    }

    public enum NotificationVisibility
    {
        Public = 1,
    }

    public enum NotificationBadgeIconType
    {
        Small = 1,
    }

    /// <summary>A posted notification's content.</summary>
    public class Notification : Java.Lang.Object
    {
        public const string CategoryService = "service";

        public string? ChannelId { get; init; }
        public string? Title { get; init; }
        public string? Text { get; init; }
        public int SmallIcon { get; init; }
        public string? Category { get; init; }

        public class Builder : Java.Lang.Object
        {
            private readonly string _channelId;
            private string? _title;
            private string? _text;
            private int _icon;
            private string? _category;

            public Builder(Context context, string channelId) => _channelId = channelId;

            public Builder SetContentTitle(string? title) { _title = title; return this; }
            public Builder SetContentText(string? text) { _text = text; return this; }
            public Builder SetSmallIcon(int icon) { _icon = icon; return this; }
            public Builder SetBadgeIconType(NotificationBadgeIconType type) => this;
            public Builder SetCategory(string? category) { _category = category; return this; }

            public Notification Build() => new() { ChannelId = _channelId, Title = _title, Text = _text, SmallIcon = _icon, Category = _category };
        }
    }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance) => (Id, Name, Importance) = (id, name, importance);

        public string Id { get; }
        public string Name { get; }
        public NotificationImportance Importance { get; }
        public string? Description { get; set; }
        public NotificationVisibility LockscreenVisibility { get; set; }
        public bool LightsEnabled { get; private set; } = true;
        public bool ShowBadge { get; private set; } = true;
        public bool VibrationEnabled { get; private set; } = true;
        public Android.Net.Uri? Sound { get; private set; }

        public void EnableLights(bool lights) => LightsEnabled = lights;
        public void SetShowBadge(bool showBadge) => ShowBadge = showBadge;
        public void EnableVibration(bool vibration) => VibrationEnabled = vibration;
        public void SetSound(Android.Net.Uri? sound, Android.Media.AudioAttributes? audioAttributes) => Sound = sound;
    }

    /// <summary>The notification service: keeps the channels created.</summary>
    public class NotificationManager : Java.Lang.Object
    {
        private readonly Dictionary<string, NotificationChannel> _channels = new();

        public IReadOnlyCollection<NotificationChannel> NotificationChannels
        {
            get { lock (_channels) return _channels.Values.ToList(); }
        }

        public void CreateNotificationChannel(NotificationChannel channel)
        {
            // Any channel with the same id is replaced outright. Android keeps the existing
            // channel and updates only its name and description.
            lock (_channels) _channels[channel.Id] = channel;
        }
    }
}

namespace Android.Content
{
    /// <summary>A context that is an Android component of the app (a service): shares the application's state.</summary>
    public class ContextWrapper : Context
    {
        public override object? GetSystemService(string name) => Android.App.Application.Context.GetSystemService(name);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }
        public bool Exported { get; set; }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context? context, Intent? intent);
    }

    public class IntentFilter : Java.Lang.Object
    {
        public IntentFilter(string action) => Actions.Add(action);
        public List<string> Actions { get; } = new();
    }

    [Flags]
    public enum ReceiverFlags
    {
        Exported = 2,
        NotExported = 4,
    }

    public enum FileCreationMode
    {
        Private = 0,
    }

    public interface ISharedPreferences
    {
        IDictionary<string, object?> All { get; }
        bool Contains(string? key);
        string? GetString(string? key, string? defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string? key, string? value);
        ISharedPreferencesEditor Remove(string? key);
        void Apply();
        bool Commit();
    }

    /// <summary>Shared preferences kept as a JSON file: a later run (the same data folder) finds them.</summary>
    internal sealed class FileSharedPreferences : ISharedPreferences
    {
        private static readonly Dictionary<string, FileSharedPreferences> Open = new();
        private readonly string _path;
        private readonly Dictionary<string, string?> _values;

        private FileSharedPreferences(string path)
        {
            _path = path;
            _values = File.Exists(path)
                ? JsonSerializer.Deserialize<Dictionary<string, string?>>(File.ReadAllText(path)) ?? new()
                : new();
        }

        public static FileSharedPreferences For(string name)
        {
            var path = Path.Combine(Context.DataDirectory, "shared_prefs", name + ".json");
            lock (Open)
            {
                if (!Open.TryGetValue(path, out var preferences))
                    Open[path] = preferences = new FileSharedPreferences(path);
                return preferences;
            }
        }

        public IDictionary<string, object?> All
        {
            get { lock (_values) return _values.ToDictionary(pair => pair.Key, pair => (object?)pair.Value); }
        }

        public bool Contains(string? key)
        {
            lock (_values) return key != null && _values.ContainsKey(key);
        }

        public string? GetString(string? key, string? defValue)
        {
            lock (_values) return key != null && _values.TryGetValue(key, out var value) ? value : defValue;
        }

        public ISharedPreferencesEditor Edit() => new Editor(this);

        private void Write(Dictionary<string, string?> puts, HashSet<string> removes)
        {
            lock (_values)
            {
                foreach (var key in removes) _values.Remove(key);
                foreach (var (key, value) in puts) _values[key] = value;
                Directory.CreateDirectory(Path.GetDirectoryName(_path)!);
                File.WriteAllText(_path, JsonSerializer.Serialize(_values));
            }
        }

        private sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            private readonly FileSharedPreferences _owner;
            private readonly Dictionary<string, string?> _puts = new();
            private readonly HashSet<string> _removes = new();

            public Editor(FileSharedPreferences owner) => _owner = owner;

            public ISharedPreferencesEditor PutString(string? key, string? value)
            {
                // A null value is stored, and Contains then gives true for that key. Android
                // treats putString with a null value as Remove of that key.
                _puts[key!] = value;
                return this;
            }

            public ISharedPreferencesEditor Remove(string? key)
            {
                _removes.Add(key!);
                _puts.Remove(key!);
                return this;
            }

            /// <summary>
            /// The file is written at once on the caller's thread. Android applies the change in
            /// memory at once and writes the file in the background.
            /// </summary>
            public void Apply() => _owner.Write(_puts, _removes);

            public bool Commit()
            {
                Apply();
                return true;
            }
        }
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1,
    }

    public enum LaunchMode
    {
        SingleTask = 2,
    }

    [Flags]
    public enum ConfigChanges
    {
        Orientation = 128,
        ScreenLayout = 256,
        UiMode = 512,
        ScreenSize = 1024,
        SmallestScreenSize = 2048,
        Density = 4096,
    }

    [Flags]
    public enum ForegroundService
    {
        TypeSpecialUse = 1073741824,
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0,
    }
}

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
        }
    }
}

namespace Android.Database
{
    /// <summary>Told when the content it is registered for (a setting's uri) changes.</summary>
    public abstract class ContentObserver : Java.Lang.Object
    {
        protected ContentObserver(Handler? handler) { }

        public virtual void OnChange(bool selfChange) { }
    }
}

namespace Android.Provider
{
    /// <summary>The system settings: values the phone holds and may change (the host sets them).</summary>
    public static class Settings
    {
        public const string ActionManageOverlayPermission = "android.settings.action.MANAGE_OVERLAY_PERMISSION";

        /// <summary>Whether the app may draw over other apps; the phone's setting.</summary>
        public static bool OverlayPermissionGranted { get; set; }

        public static bool CanDrawOverlays(Context? context) => OverlayPermissionGranted;

        public static class Global
        {
            public const string AirplaneModeOn = "airplane_mode_on";

            private static readonly Dictionary<string, int> Values = new();

            public static int GetInt(ContentResolver? resolver, string name, int def)
            {
                lock (Values) return Values.TryGetValue(name, out var value) ? value : def;
            }

            /// <summary>
            /// Any caller may set a value here. Android refuses writes to global settings with a
            /// SecurityException when the app lacks the WRITE_SECURE_SETTINGS permission.
            /// </summary>
            public static bool PutInt(ContentResolver? resolver, string name, int value)
            {
                lock (Values) Values[name] = value;
                ContentResolver.NotifyChange(GetUriFor(name));
                return true;
            }

            public static Android.Net.Uri GetUriFor(string name) => Android.Net.Uri.Parse("content://settings/global/" + name);
        }

        public static class Secure
        {
            public const string AndroidId = "android_id";

            private static readonly Dictionary<string, string> Values = new();

            public static string? GetString(ContentResolver? resolver, string name)
            {
                lock (Values)
                {
                    // The device id is made once per install and then kept, as the system does.
                    if (name == AndroidId && !Values.ContainsKey(name))
                    {
                        var stored = FileSharedPreferences.For("settings_secure");
                        if (stored.GetString(name, null) is not { } id)
                        {
                            id = Convert.ToHexString(Guid.NewGuid().ToByteArray())[..16].ToLowerInvariant();
                            stored.Edit().PutString(name, id).Apply();
                        }
                        Values[name] = id;
                    }
                    return Values.TryGetValue(name, out var value) ? value : null;
                }
            }
        }
    }
}

namespace Android.Locations
{
    public class Location : Java.Lang.Object
    {
        public Location(string provider) => Provider = provider;

        public string Provider { get; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Altitude { get; set; }
        public float Accuracy { get; set; }
        public float Bearing { get; set; }
        public float Speed { get; set; }
        public long Time { get; set; }
        public bool IsFromMockProvider { get; set; }
        public bool Mock => IsFromMockProvider;
    }

    public enum Availability
    {
        OutOfService = 0,
        TemporarilyUnavailable = 1,
        Available = 2,
    }

    public interface ILocationListener
    {
        void OnLocationChanged(Location location);
        void OnProviderDisabled(string provider);
        void OnProviderEnabled(string provider);
        void OnStatusChanged(string? provider, Availability status, Bundle? extras);
    }

    /// <summary>
    /// The location manager. The GPS fixes come from a file of positions, one "latitude,longitude" (optionally
    /// ",altitude,speed,bearing,accuracy", then ",mock" for a fix from a mock-location app) per line, named by <see cref="PositionsFile"/>; each listener gets the
    /// next fix every interval, the file read round again at its end.
    /// </summary>
    public class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";

        /// <summary>The phone's positions file; unset, no fix is ever given.</summary>
        public static string? PositionsFile { get; set; } = Environment.GetEnvironmentVariable("VELDEREN_GPS_FILE");

        /// <summary>Whether the phone's GPS is switched on.</summary>
        public static bool GpsEnabled { get; set; } = true;

        private readonly Dictionary<ILocationListener, CancellationTokenSource> _listeners = new();

        public bool IsLocationEnabled => GpsEnabled;

        public bool IsProviderEnabled(string provider) => provider == GpsProvider && GpsEnabled;

        /// <summary>
        /// The provider and minDistanceM are ignored and no permission is checked. Android throws
        /// for an unknown provider, and throws a SecurityException when location permission is
        /// missing.
        /// </summary>
        public void RequestLocationUpdates(string provider, long minTimeMs, float minDistanceM, ILocationListener listener)
        {
            var cancellation = new CancellationTokenSource();
            lock (_listeners)
            {
                RemoveUpdates(listener);
                _listeners[listener] = cancellation;
            }

            _ = Task.Run(async () =>
            {
                var positions = ReadPositions();
                for (int index = 0; positions.Count > 0 && !cancellation.IsCancellationRequested; index = (index + 1) % positions.Count)
                {
                    if (GpsEnabled)
                    {
                        var fix = positions[index];
                        fix.Time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                        // Fixes arrive on a thread-pool thread, not on the looper of the thread
                        // that asked as on Android. Switching GpsEnabled never calls
                        // OnProviderEnabled or OnProviderDisabled.
                        listener.OnLocationChanged(fix);
                    }

                    // The interval is never below 100 ms here, a floor Android does not have. The
                    // ContinueWith swallows the cancellation, so the loop ends on its condition
                    // rather than by throwing.
                    await Task.Delay(TimeSpan.FromMilliseconds(Math.Max(minTimeMs, 100)), cancellation.Token).ContinueWith(_ => { });
                }
            });
        }

        public void RemoveUpdates(ILocationListener listener)
        {
            lock (_listeners)
            {
                if (_listeners.Remove(listener, out var cancellation))
                    cancellation.Cancel();
            }
        }

        private static List<Location> ReadPositions()
        {
            if (string.IsNullOrEmpty(PositionsFile) || !File.Exists(PositionsFile))
                return new List<Location>();

            var culture = System.Globalization.CultureInfo.InvariantCulture;
            return File.ReadAllLines(PositionsFile)
                .Select(line => line.Split(',', StringSplitOptions.TrimEntries))
                .Where(parts => parts.Length >= 2 && double.TryParse(parts[0], culture, out _) && double.TryParse(parts[1], culture, out _))
                .Select(parts => new Location(GpsProvider)
                {
                    Latitude = double.Parse(parts[0], culture),
                    Longitude = double.Parse(parts[1], culture),
                    Altitude = parts.Length > 2 ? double.Parse(parts[2], culture) : 0,
                    Speed = parts.Length > 3 ? float.Parse(parts[3], culture) : 0,
                    Bearing = parts.Length > 4 ? float.Parse(parts[4], culture) : 0,
                    Accuracy = parts.Length > 5 ? float.Parse(parts[5], culture) : 5,
                    IsFromMockProvider = parts.Length > 6 && parts[6] == "mock",
                })
                .ToList();
        }
    }
}

namespace Android.OS
{
    public enum BuildVersionCodes
    {
        O = 26,
        P = 28,
        Q = 29,
        R = 30,
    }

    /// <summary>The build of the phone: a real device (not an emulator, not rooted) on Android 14.</summary>
    public static class Build
    {
        public static string Board => "phone";
        public static string Brand => "phone";
        public static string Device => "phone";
        public static string Display => "UP1A.231005.007";
        public static string Host => "build";
        public static string Id => "UP1A.231005.007";
        public static string Manufacturer => "Phone";
        public static string Model => "Phone 8";
        public static string Product => "phone";
        public static string Serial => "unknown";
        public static string Tags => "release-keys";
        public static string Type => "user";
        public static string User => "build";
        public static IList<string> SupportedAbis { get; } = new[] { "arm64-v8a" };

        /// <summary>
        /// This gives "unknown". On Android 10 and later, an ordinary app calling getSerial gets a
        /// SecurityException.
        /// </summary>
        public static string GetSerial() => Serial;

        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => (BuildVersionCodes)34;
        }

        public static class VERSION_CODES
        {
            public const int O = 26;
            public const int P = 28;
        }
    }

    /// <summary>The power manager: whether the app is exempt from battery optimisation (the phone's setting).</summary>
    public class PowerManager : Java.Lang.Object
    {
        public static bool IgnoringBatteryOptimizations { get; set; } = true;

        public bool IsIgnoringBatteryOptimizations(string? packageName) => IgnoringBatteryOptimizations;
    }
}

namespace Android.Runtime
{
    public class RaiseThrowableEventArgs : EventArgs
    {
        public RaiseThrowableEventArgs(Exception exception) => Exception = exception;
        public Exception Exception { get; }
        public bool Handled { get; set; }
    }

    public static class AndroidEnvironment
    {
        public static event EventHandler<RaiseThrowableEventArgs>? UnhandledExceptionRaiser;

        /// <summary>Reports an exception no code caught, as the runtime does before the app would crash.</summary>
        public static bool RaiseUnhandled(Exception exception)
        {
            var args = new RaiseThrowableEventArgs(exception);
            UnhandledExceptionRaiser?.Invoke(null, args);
            return args.Handled;
        }
    }

    public static class JavaObjectExtensions
    {
        public static T? JavaCast<T>(this object? instance) where T : class => instance as T;
    }
}

namespace AndroidX.Core.App
{
    public class NotificationCompat
    {
        public const int PriorityDefault = 0;

        public class Builder : Java.Lang.Object
        {
            private readonly string _channelId;
            private string? _title;
            private string? _text;
            private int _icon;

            public Builder(Context context, string channelId) => _channelId = channelId;

            public Builder SetContentTitle(string? title) { _title = title; return this; }
            public Builder SetContentText(string? text) { _text = text; return this; }
            public Builder SetSmallIcon(int icon) { _icon = icon; return this; }
            public Builder SetOngoing(bool ongoing) => this;
            public Builder SetPriority(int priority) => this;
            /// <summary>
            /// The category is dropped, so Build gives a notification with no Category. The
            /// AndroidX builder sets it.
            /// </summary>
            public Builder SetCategory(string? category) => this;
            public Builder SetBadgeIconType(int type) => this;
            public Builder SetAutoCancel(bool autoCancel) => this;
            public Builder SetWhen(long when) => this;
            public Builder SetSound(Android.Net.Uri? sound) => this;
            public Builder SetVibrate(long[]? pattern) => this;

            public Android.App.Notification Build() => new() { ChannelId = _channelId, Title = _title, Text = _text, SmallIcon = _icon };
        }
    }
}

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        /// <summary>Whether the user left the app its location permission; the phone's setting.</summary>
        public static bool LocationPermissionGranted { get; set; } = true;

        /// <summary>The phone grants the app the permissions it declares, the location one as the user left it.</summary>
        public static Android.Content.PM.Permission CheckSelfPermission(Context context, string permission) =>
            LocationPermissionGranted || !permission.Contains("LOCATION") ? Android.Content.PM.Permission.Granted : Android.Content.PM.Permission.Denied;
    }
}

namespace AndroidX.Security.Crypto
{
    public sealed class MasterKey : Java.Lang.Object
    {
        private MasterKey(string alias) => Alias = alias;

        public string Alias { get; }

        public enum KeyScheme
        {
            Aes256Gcm = 0,
        }

        public sealed class Builder : Java.Lang.Object
        {
            private readonly string _alias;

            public Builder(Context context, string alias) => _alias = alias;

            public Builder SetKeyScheme(KeyScheme scheme) => this;

            public MasterKey Build() => new(_alias);
        }
    }

    /// <summary>Shared preferences under a master key; here kept like the others, in the app's data folder.</summary>
    public static class EncryptedSharedPreferences
    {
        public enum PrefKeyEncryptionScheme
        {
            Aes256Siv = 0,
        }

        public enum PrefValueEncryptionScheme
        {
            Aes256Gcm = 0,
        }

        /// <summary>
        /// Nothing is encrypted: keys and values are stored as plain JSON, in the same file
        /// GetSharedPreferences gives for that name. Android keeps encrypted preferences encrypted
        /// on disk under the master key.
        /// </summary>
        public static ISharedPreferences Create(Context context, string fileName, MasterKey masterKey,
            PrefKeyEncryptionScheme prefKeyEncryptionScheme, PrefValueEncryptionScheme prefValueEncryptionScheme) =>
            FileSharedPreferences.For(fileName);
    }
}

namespace Java.Lang
{
    public static class Math
    {
        public static double Sqrt(double value) => System.Math.Sqrt(value);
    }

    public static class JavaSystem
    {
        public static long CurrentTimeMillis() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    }
}
