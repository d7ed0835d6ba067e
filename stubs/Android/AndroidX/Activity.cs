// Stand-in for AndroidX.Activity (+ .Result, .Result.Contract): component activity/dialog with the back-press
// dispatcher and a lifecycle, activity-result launchers that the host answers.
using Android.Content;
using AndroidX.Lifecycle;

namespace AndroidX.Activity
{
    public abstract class OnBackPressedCallback : Java.Lang.Object
    {
        protected OnBackPressedCallback(bool enabled) => Enabled = enabled;
        public bool Enabled { get; set; }
        public abstract void HandleOnBackPressed();
    }

    public sealed class OnBackPressedDispatcher : Java.Lang.Object
    {
        private readonly List<OnBackPressedCallback> _callbacks = new();
        private readonly Action? _fallback;

        public OnBackPressedDispatcher(Action? fallbackOnBackPressed = null) => _fallback = fallbackOnBackPressed;

        public void AddCallback(OnBackPressedCallback onBackPressedCallback) => _callbacks.Add(onBackPressedCallback);

        /// <summary>Adds the callback for the owner's lifetime (here: for good).</summary>
        public void AddCallback(AndroidX.Lifecycle.ILifecycleOwner owner, OnBackPressedCallback onBackPressedCallback) => AddCallback(onBackPressedCallback);

        /// <summary>The last added enabled, undisposed callback handles the press; with none, the fallback does.</summary>
        public void OnBackPressed()
        {
            var callback = _callbacks.LastOrDefault(c => c.Enabled && !c.IsDisposed);
            if (callback != null)
                callback.HandleOnBackPressed();
            else
                _fallback?.Invoke();
        }
    }

    public class ComponentDialog : Android.App.Dialog
    {
        public ComponentDialog(Context context) : this(context, 0) { }

        public ComponentDialog(Context context, int themeResId) : base(context, themeResId) =>
            OnBackPressedDispatcher = new OnBackPressedDispatcher(() =>
            {
                if (Cancelable) Cancel();
            });

        public OnBackPressedDispatcher OnBackPressedDispatcher { get; }

        public virtual void OnBackPressed() => OnBackPressedDispatcher.OnBackPressed();
    }

    public class ComponentActivity : Android.App.Activity, ILifecycleOwner, Result.IActivityResultCaller
    {
        private readonly LifecycleRegistry _lifecycle;
        private readonly List<(Result.Contract.ActivityResultContract Contract, Result.IActivityResultCallback Callback)> _registrations = new();

        public ComponentActivity()
        {
            _lifecycle = new LifecycleRegistry(this);
            OnBackPressedDispatcher = new OnBackPressedDispatcher(Finish);
        }

        public global::AndroidX.Lifecycle.Lifecycle Lifecycle => _lifecycle;
        public OnBackPressedDispatcher OnBackPressedDispatcher { get; }

        /// <summary>The intents launched for a result and not yet answered.</summary>
        public List<(Intent Intent, Result.IActivityResultCallback Callback)> PendingResults { get; } = new();

        public override void OnBackPressed() => OnBackPressedDispatcher.OnBackPressed();

        /// <summary>
        /// Registration is accepted at any lifecycle state here, whereas AndroidX throws once the
        /// owner is STARTED.
        /// </summary>
        public Result.ActivityResultLauncher RegisterForActivityResult(Result.Contract.ActivityResultContract contract, Result.IActivityResultCallback callback)
        {
            _registrations.Add((contract, callback));
            // Launch starts no activity and nothing here calls the callback; unlike AndroidX, the
            // intent just waits in PendingResults for the host.
            return new Result.ActivityResultLauncher(intent => PendingResults.Add((intent, callback)));
        }

        protected override void OnCreate(Android.OS.Bundle? savedInstanceState) => _lifecycle.HandleLifecycleEvent(global::AndroidX.Lifecycle.Lifecycle.Event.OnCreate);
        protected override void OnStart() => _lifecycle.HandleLifecycleEvent(global::AndroidX.Lifecycle.Lifecycle.Event.OnStart);
        protected override void OnResume() => _lifecycle.HandleLifecycleEvent(global::AndroidX.Lifecycle.Lifecycle.Event.OnResume);
        protected override void OnPause() => _lifecycle.HandleLifecycleEvent(global::AndroidX.Lifecycle.Lifecycle.Event.OnPause);
        protected override void OnStop() => _lifecycle.HandleLifecycleEvent(global::AndroidX.Lifecycle.Lifecycle.Event.OnStop);
        protected override void OnDestroy() => _lifecycle.HandleLifecycleEvent(global::AndroidX.Lifecycle.Lifecycle.Event.OnDestroy);
    }
}

namespace AndroidX.Activity.Result
{
    public sealed class ActivityResult : Java.Lang.Object
    {
        public ActivityResult(int resultCode, Intent? data) => (ResultCode, Data) = (resultCode, data);
        public int ResultCode { get; }
        public Intent? Data { get; }
    }

    public interface IActivityResultCallback
    {
        void OnActivityResult(Java.Lang.Object result);
    }

    public interface IActivityResultCaller
    {
        ActivityResultLauncher RegisterForActivityResult(Contract.ActivityResultContract contract, IActivityResultCallback callback);
    }

    public sealed class ActivityResultLauncher : Java.Lang.Object
    {
        private readonly Action<Intent> _launch;
        internal ActivityResultLauncher(Action<Intent> launch) => _launch = launch;
        public void Launch(Intent input) => _launch(input);
    }
}

namespace AndroidX.Activity.Result.Contract
{
    public abstract class ActivityResultContract : Java.Lang.Object { }

    public static class ActivityResultContracts
    {
        public class StartActivityForResult : ActivityResultContract { }
    }
}
