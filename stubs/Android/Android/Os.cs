// Stand-in for Android.OS, Android.Net, Android.Util, Android.Media and Android.Animation (Mono.Android).
namespace Android.OS
{
    public class Bundle : Java.Lang.Object { }

    public interface IBinder { }

    public sealed class Binder : Java.Lang.Object, IBinder { }

    public sealed class CancellationSignal : Java.Lang.Object
    {
        public bool IsCanceled { get; private set; }
        public void Cancel() => IsCanceled = true;
    }

    public sealed class ParcelFileDescriptor : Java.Lang.Object
    {
        public ParcelFileDescriptor(Java.IO.FileDescriptor fileDescriptor) => FileDescriptor = fileDescriptor;
        public Java.IO.FileDescriptor FileDescriptor { get; }
    }

    /// <summary>The main thread's message loop: posted work runs on the thread pool after its delay.</summary>
    public sealed class Looper : Java.Lang.Object
    {
        public static Looper MainLooper { get; } = new();
    }

    public class Handler : Java.Lang.Object
    {
        private readonly Looper _looper;
        public Handler(Looper looper) => _looper = looper;

        public bool PostDelayed(Action action, long delayMillis)
        {
            _ = Task.Delay(TimeSpan.FromMilliseconds(delayMillis)).ContinueWith(_ =>
            {
                if (!IsDisposed) action();
            }, TaskScheduler.Default);
            return true;
        }

        public bool Post(Action action) => PostDelayed(action, 0);
    }
}

namespace Android.Net
{
    public enum NetCapability
    {
        Internet = 12,
        Validated = 16,
    }

    public sealed class Network : Java.Lang.Object { }

    public sealed class NetworkCapabilities : Java.Lang.Object
    {
        private readonly HashSet<NetCapability> _capabilities;
        internal NetworkCapabilities(params NetCapability[] capabilities) => _capabilities = new(capabilities);
        public bool HasCapability(NetCapability capability) => _capabilities.Contains(capability);
    }

    public sealed class NetworkInfo : Java.Lang.Object
    {
        public bool IsConnectedOrConnecting => true;
    }

    /// <summary>The connectivity service: the phone is online unless the host switches it off (or airplane mode is on).</summary>
    public class ConnectivityManager : Java.Lang.Object
    {
        public static bool Online { get; set; } = true;

        private static bool Connected =>
            Online && Android.Provider.Settings.Global.GetInt(null, Android.Provider.Settings.Global.AirplaneModeOn, 0) == 0;

        public Network? ActiveNetwork => Connected ? new Network() : null;

        public NetworkInfo? ActiveNetworkInfo => Connected ? new NetworkInfo() : null;

        public NetworkCapabilities? GetNetworkCapabilities(Network? network) =>
            network == null ? null : new NetworkCapabilities(NetCapability.Internet, NetCapability.Validated);
    }

    /// <summary>android.net.Uri: here a parsed string; a file or tree uri names a local path.</summary>
    public class Uri : Java.Lang.Object
    {
        private readonly string _value;
        private Uri(string value) => _value = value;
        public static Uri Parse(string value) => new(value);
        public static Uri FromFile(string path) => new(new System.Uri(System.IO.Path.GetFullPath(path)).AbsoluteUri);
        public string? Path => System.Uri.TryCreate(_value, UriKind.Absolute, out var uri) && uri.IsFile ? uri.LocalPath : null;
        public override string ToString() => _value;
    }
}

namespace Android.Util
{
    public class DisplayMetrics : Java.Lang.Object
    {
        public int WidthPixels { get; set; } = 1080;
        public int HeightPixels { get; set; } = 2340;
        public float Density { get; set; } = 2.75f;
    }
}

namespace Android.Animation
{
    public abstract class Animator : Java.Lang.Object
    {
        public virtual long Duration { get; set; }
    }
}

namespace Android.Media
{
    /// <summary>android.media.MediaDrm (DRM device id source).</summary>
    public sealed class AudioAttributes : Java.Lang.Object { }

    /// <summary>The DRM framework of the phone: its device-unique id is made once per install and then kept.</summary>
    public class MediaDrm : Java.Lang.Object
    {
        public MediaDrm() { }

        public MediaDrm(Java.Util.UUID uuid) => SchemeId = uuid;

        public Java.Util.UUID? SchemeId { get; }

        public byte[] GetPropertyByteArray(string propertyName)
        {
            if (propertyName != "deviceUniqueId")
                throw new ArgumentException(propertyName, nameof(propertyName));
            var stored = Android.Content.FileSharedPreferences.For("media_drm");
            if (stored.GetString(propertyName, null) is not { } id)
            {
                id = Convert.ToHexString(System.Security.Cryptography.RandomNumberGenerator.GetBytes(32));
                stored.Edit().PutString(propertyName, id).Apply();
            }
            return Convert.FromHexString(id);
        }
    }
}
