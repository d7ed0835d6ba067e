// Stand-in for MAUI's Android-only layer (the net10.0-android builds of Microsoft.Maui.Core/Essentials):
// Platform.CurrentActivity, MauiAppCompatActivity, IMauiContext.Context, Color.ToPlatform(), Context extensions
// and the MauiPicker platform view.
using Android.App;
using Android.Content;
using Android.OS;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.LifecycleEvents;

namespace Microsoft.Maui.ApplicationModel
{
    public static class PlatformAndroidExtensions
    {
        private static Activity? _currentActivity;

        extension(Platform)
        {
            /// <summary>The activity in front: set by <c>Platform.Init</c> (MauiAppCompatActivity calls it in OnCreate).</summary>
            public static Activity? CurrentActivity => _currentActivity;

            public static void Init(Activity activity, Bundle? bundle) => _currentActivity = activity;
        }
    }
}

namespace Microsoft.Maui
{
    public class MauiAppCompatActivity : AndroidX.AppCompat.App.AppCompatActivity
    {
        protected override void OnCreate(Bundle? savedInstanceState)
        {
            Microsoft.Maui.ApplicationModel.Platform.Init(this, savedInstanceState);
            base.OnCreate(savedInstanceState);

            // As MAUI does: raise the Android OnCreate lifecycle events, then ask the app for its window.
            if (MauiApplication.Current is { Services: { } services, Application: { } application })
            {
                services.GetService<Microsoft.Maui.LifecycleEvents.ILifecycleEventService>()?
                    .InvokeEvents<Microsoft.Maui.LifecycleEvents.AndroidLifecycle.OnCreate>(
                        nameof(Microsoft.Maui.LifecycleEvents.AndroidLifecycle.OnCreate), del => del(this, savedInstanceState));
                application.CreateWindow(new ActivationState(new MauiContext(services)));
            }
        }

        protected override void OnResume()
        {
            Microsoft.Maui.ApplicationModel.Platform.Init(this, null);
            base.OnResume();
        }

        /// <summary>As MAUI does: the app's window takes the back press (its page, or the navigation goes back);
        /// one it does not take closes the activity.</summary>
        public override void OnBackPressed()
        {
            var window = MauiApplication.Current?.Application?.Windows.LastOrDefault();
            if (window?.BackButtonClicked() != true)
                Finish();
        }
    }

    public static class MauiContextAndroidExtensions
    {
        extension(IMauiContext mauiContext)
        {
            /// <summary>The Android context of the MAUI context: the current activity, else the application.</summary>
            public Context? Context =>
                (Context?)Microsoft.Maui.ApplicationModel.Platform.CurrentActivity ?? Android.App.Application.Context;
        }
    }
}

namespace Microsoft.Maui.Platform
{
    public static class ColorExtensions
    {
        public static Android.Graphics.Color ToPlatform(this Microsoft.Maui.Graphics.Color self)
        {
            self.ToRgba(out var r, out var g, out var b, out var a);
            return new Android.Graphics.Color((byte)r, (byte)g, (byte)b, (byte)a);
        }
    }

    public static class ContextExtensions
    {
        public static Activity? GetActivity(this Context? context) => context as Activity;

        public static AndroidX.Fragment.App.FragmentManager? GetFragmentManager(this Context? context) =>
            (context.GetActivity() as AndroidX.Fragment.App.FragmentActivity)?.SupportFragmentManager;
    }

    /// <summary>The platform view of a MAUI Picker: an edit text that is not typed into.</summary>
    public class MauiPicker : AndroidX.AppCompat.Widget.AppCompatEditText
    {
        public MauiPicker(Context? context) : base(context) => Focusable = true;
    }
}
