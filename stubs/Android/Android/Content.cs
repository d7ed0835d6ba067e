// Stand-in for Android.Content and Android.Content.Res (Mono.Android): context, intents, dialogs' interfaces,
// content resolver, resources.
using Android.Content.Res;

namespace Android.Content
{
    /// <summary>An Android context: keeps its system services, assets, resources and content resolver.</summary>
    public class Context : Java.Lang.Object
    {
        public const string InputMethodService = "input_method";
        public const string PrintService = "print";
        public const string NotificationService = "notification";
        public const string LocationService = "location";
        public const string PowerService = "power";
        public const string ConnectivityService = "connectivity";
        public const string WindowService = "window";
        public const string LayoutInflaterService = "layout_inflater";

        private readonly Dictionary<string, object> _services = new();

        /// <summary>The app's data folder (shared preferences, files): the phone's, set by the host.</summary>
        public static string DataDirectory { get; set; } = Path.Combine(Path.GetTempPath(), "android-app-data");

        /// <summary>The services started and not stopped, by their class.</summary>
        private static readonly Dictionary<Type, Android.App.Service> RunningServices = new();

        private static readonly List<(BroadcastReceiver Receiver, IntentFilter Filter, Context Context)> Receivers = new();

        public static IReadOnlyCollection<Android.App.Service> StartedServices
        {
            get { lock (RunningServices) return RunningServices.Values.ToList(); }
        }

        /// <summary>The activities asked for with StartActivity, latest last: the host opens them.</summary>
        public static List<Intent> StartedActivities { get; } = new();

        public void StartActivity(Intent intent)
        {
            lock (StartedActivities) StartedActivities.Add(intent);
        }

        /// <summary>Creates the intent's service once (OnCreate) and hands it every start (OnStartCommand).</summary>
        public ComponentName? StartService(Intent? service)
        {
            if (service?.ComponentType is not { } type)
                return null;
            Android.App.Service instance;
            bool created = false;
            lock (RunningServices)
            {
                if (!RunningServices.TryGetValue(type, out instance!))
                {
                    instance = (Android.App.Service)Activator.CreateInstance(type)!;
                    RunningServices[type] = instance;
                    created = true;
                }
            }
            if (created)
                instance.OnCreate();
            // OnCreate and OnStartCommand run at once on the caller's thread, with startId always
            // 1. Android calls them later on the main thread and gives each start a new id.
            instance.OnStartCommand(service, 0, 1);
            return new ComponentName(type);
        }

        /// <summary>
        /// Android also expects StartForeground to be called within a few seconds and stops the app
        /// otherwise; nothing here checks it.
        /// </summary>
        public ComponentName? StartForegroundService(Intent? service) => StartService(service);

        public bool StopService(Intent? service)
        {
            if (service?.ComponentType is not { } type)
                return false;
            Android.App.Service? instance;
            lock (RunningServices)
            {
                if (!RunningServices.Remove(type, out instance))
                    return false;
            }
            instance.MarkStopped();
            instance.OnDestroy();
            return true;
        }

        public Intent? RegisterReceiver(BroadcastReceiver? receiver, IntentFilter? filter, ReceiverFlags flags)
        {
            lock (Receivers) Receivers.Add((receiver!, filter!, this));
            // This always returns null. Android returns the current sticky broadcast that matches
            // the filter, if there is one.
            return null;
        }

        public void UnregisterReceiver(BroadcastReceiver? receiver)
        {
            lock (Receivers) Receivers.RemoveAll(entry => entry.Receiver == receiver);
        }

        /// <summary>Hands the intent to every receiver registered for its action.</summary>
        public void SendBroadcast(Intent? intent)
        {
            List<(BroadcastReceiver Receiver, IntentFilter Filter, Context Context)> targets;
            lock (Receivers) targets = Receivers.Where(entry => entry.Filter.Actions.Contains(intent?.Action ?? string.Empty)).ToList();
            foreach (var target in targets)
                target.Receiver.OnReceive(target.Context, intent);
        }

        public ISharedPreferences? GetSharedPreferences(string? name, FileCreationMode mode) => FileSharedPreferences.For(name!);

        public virtual string? PackageName { get; set; } = "com.velderen.app";
        public virtual AssetManager? Assets { get; } = new AssetManager();
        public virtual Resources? Resources { get; set; } = new Resources();
        public virtual ContentResolver? ContentResolver { get; } = new ContentResolver();

        /// <summary>Gives the service registered under the name, creating the framework's own ones on first use.</summary>
        public virtual object? GetSystemService(string name)
        {
            if (_services.TryGetValue(name, out var service))
                return service;
            service = name switch
            {
                InputMethodService => new Android.Views.InputMethods.InputMethodManager(),
                PrintService => new Android.Print.PrintManager(),
                NotificationService => new Android.App.NotificationManager(),
                LocationService => new Android.Locations.LocationManager(),
                PowerService => new Android.OS.PowerManager(),
                ConnectivityService => new Android.Net.ConnectivityManager(),
                WindowService => new Android.Views.WindowManager(),
                LayoutInflaterService => Android.Views.LayoutInflater.From(this),
                _ => null,
            };
            if (service != null)
                _services[name] = service;
            return service;
        }
    }

    public interface IDialogInterface
    {
        void Cancel();
        void Dismiss();
    }

    public interface IDialogInterfaceOnDismissListener
    {
        void OnDismiss(IDialogInterface? dialog);
    }

    public interface IDialogInterfaceOnShowListener
    {
        void OnShow(IDialogInterface? dialog);
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) => Which = which;
        public int Which { get; }
    }

    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 1,
        GrantWriteUriPermission = 2,
        NewTask = 268435456,
        ClearTop = 67108864,
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionOpenDocumentTree = "android.intent.action.OPEN_DOCUMENT_TREE";

        private readonly Dictionary<string, object?> _extras = new();

        public Intent() { }
        public Intent(string? action) => Action = action;
        public Intent(string? action, Android.Net.Uri? uri) => (Action, Data) = (action, uri);

        /// <summary>An explicit intent for the app's component (activity, service) of the given class.</summary>
        public Intent(Context? packageContext, Type type) => ComponentType = type;

        public string? Action { get; set; }
        public Android.Net.Uri? Data { get; set; }
        public Type? ComponentType { get; }
        public ActivityFlags Flags { get; private set; }

        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }

        public Intent PutExtra(string? name, string? value) { _extras[name!] = value; return this; }
        public Intent PutExtra(string? name, bool value) { _extras[name!] = value; return this; }

        public string? GetStringExtra(string? name) => _extras.TryGetValue(name!, out var value) ? value as string : null;
        public bool GetBooleanExtra(string? name, bool defaultValue) => _extras.TryGetValue(name!, out var value) && value is bool flag ? flag : defaultValue;
    }

    public sealed class ComponentName : Java.Lang.Object
    {
        public ComponentName(Type type) => ClassName = type.FullName;
        public string? ClassName { get; }
    }

    public sealed class UriPermission : Java.Lang.Object
    {
        public UriPermission(Android.Net.Uri uri) => Uri = uri;
        public Android.Net.Uri Uri { get; }
    }

    /// <summary>Content resolver over the local file system: a tree/document uri is a path.</summary>
    public class ContentResolver : Java.Lang.Object
    {
        private readonly List<UriPermission> _persisted = new();
        private static readonly List<(string Uri, Android.Database.ContentObserver Observer)> Observers = new();

        public void RegisterContentObserver(Android.Net.Uri uri, bool notifyForDescendants, Android.Database.ContentObserver observer)
        {
            // notifyForDescendants is dropped, so NotifyChange treats every observer as registered
            // for descendants. Android tells an observer registered without descendants only of
            // changes to its exact uri.
            lock (Observers) Observers.Add((uri.ToString(), observer));
        }

        public void UnregisterContentObserver(Android.Database.ContentObserver observer)
        {
            lock (Observers) Observers.RemoveAll(entry => entry.Observer == observer);
        }

        /// <summary>Tells the observers registered for the uri (or a parent of it) that its content changed.</summary>
        public static void NotifyChange(Android.Net.Uri uri)
        {
            List<Android.Database.ContentObserver> observers;
            lock (Observers) observers = Observers.Where(entry => uri.ToString().StartsWith(entry.Uri, StringComparison.Ordinal)).Select(entry => entry.Observer).ToList();
            foreach (var observer in observers)
                observer.OnChange(false);
        }

        public IList<UriPermission> PersistedUriPermissions => _persisted;

        public void TakePersistableUriPermission(Android.Net.Uri uri, ActivityFlags modeFlags)
        {
            if (_persisted.All(p => p.Uri.ToString() != uri.ToString()))
                _persisted.Add(new UriPermission(uri));
        }

        public Android.OS.ParcelFileDescriptor? OpenFileDescriptor(Android.Net.Uri? uri, string mode)
        {
            if (uri?.Path is not { } path)
                return null;
            Stream stream = mode.Contains('w') ? File.Create(path) : File.OpenRead(path);
            return new Android.OS.ParcelFileDescriptor(new Java.IO.FileDescriptor(stream));
        }
    }
}

namespace Android.Content.Res
{
    public sealed class AssetManager : Java.Lang.Object { }

    public class ColorStateList : Java.Lang.Object
    {
        private ColorStateList(Android.Graphics.Color color) => DefaultColor = color.ToArgb();
        public int DefaultColor { get; }
        public static ColorStateList ValueOf(Android.Graphics.Color color) => new(color);
    }

    /// <summary>
    /// The app's resources. An id is found by name in the resource classes the Android build generates for the
    /// app and its libraries (_Microsoft.Android.Resource.Designer.Resource with nested Drawable, Id, Layout...).
    /// </summary>
    public class Resources : Java.Lang.Object
    {
        public Android.Util.DisplayMetrics? DisplayMetrics { get; } = new();

        /// <summary>A dimension resource in pixels; the app defines none, so every id gives 0.</summary>
        public int GetDimensionPixelSize(int id) => 0;

        /// <summary>The id of the named resource, or 0 when there is none.</summary>
        public int GetIdentifier(string? name, string? defType, string? defPackage)
        {
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(defType))
                return 0;
            var typeName = char.ToUpperInvariant(defType[0]) + defType[1..];
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                var resource = assembly.GetType("_Microsoft.Android.Resource.Designer.Resource", false);
                var field = resource?.GetNestedType(typeName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)
                    ?.GetField(name, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);
                if (field?.GetValue(null) is int id)
                    return id;
            }
            return 0;
        }
    }
}
