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

        private readonly Dictionary<string, object> _services = new();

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

        public Intent() { }
        public Intent(string? action) => Action = action;

        public string? Action { get; set; }
        public Android.Net.Uri? Data { get; set; }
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
