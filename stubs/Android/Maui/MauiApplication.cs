// Stand-in for MAUI's Android application and lifecycle layer (net10.0-android Microsoft.Maui): MauiApplication,
// which builds the MauiApp when the process starts, and the Android lifecycle events (AddAndroid/OnCreate) that
// MauiAppCompatActivity raises before it asks the app for its window.
using Android.App;
using Android.OS;
using Android.Runtime;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Hosting;
using Microsoft.Maui.LifecycleEvents;

namespace Microsoft.Maui
{
    public abstract class MauiApplication : Android.App.Application
    {
        protected MauiApplication(nint handle, JniHandleOwnership ownership) { }

        public static MauiApplication? Current { get; private set; }

        public IServiceProvider? Services { get; protected set; }

        public IApplication? Application { get; protected set; }

        protected abstract MauiApp CreateMauiApp();

        /// <summary>Builds the MauiApp and makes its application object, as the process starts.</summary>
        public override void OnCreate()
        {
            Current = this;
            var mauiApp = CreateMauiApp();
            Services = mauiApp.Services;
            Application = Services.GetRequiredService<IApplication>();
            base.OnCreate();
        }
    }
}

namespace Microsoft.Maui.LifecycleEvents
{
    public static class AndroidLifecycle
    {
        public delegate void OnCreate(Activity activity, Bundle? savedInstanceState);
    }

    public interface IAndroidLifecycleBuilder : ILifecycleBuilder { }

    public static class AndroidLifecycleExtensions
    {
        public static ILifecycleBuilder AddAndroid(this ILifecycleBuilder builder, Action<IAndroidLifecycleBuilder> configureDelegate)
        {
            configureDelegate?.Invoke(new AndroidLifecycleBuilder(builder));
            return builder;
        }

        public static IAndroidLifecycleBuilder OnCreate(this IAndroidLifecycleBuilder lifecycle, AndroidLifecycle.OnCreate del)
        {
            lifecycle.AddEvent(nameof(AndroidLifecycle.OnCreate), del);
            return lifecycle;
        }

        private sealed class AndroidLifecycleBuilder : IAndroidLifecycleBuilder
        {
            private readonly ILifecycleBuilder _builder;

            public AndroidLifecycleBuilder(ILifecycleBuilder builder) => _builder = builder;

            public void AddEvent<TDelegate>(string eventName, TDelegate action) where TDelegate : Delegate => _builder.AddEvent(eventName, action);
        }
    }
}
