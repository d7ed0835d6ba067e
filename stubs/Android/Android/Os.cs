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
    public class MediaDrm : Java.Lang.Object { }
}
