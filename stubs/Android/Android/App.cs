// Stand-in for Android.App (Mono.Android): activities and the application context, dialogs that record that
// they are shown, and Instrumentation, through which the host drives an activity's lifecycle.
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.App
{
    public class Activity : Context
    {
        private Window? _window;

        public Window? Window => _window ??= new Window(this);
        public LayoutInflater LayoutInflater => LayoutInflater.From(this);
        public View? CurrentFocus { get; set; }
        public bool IsFinishing { get; private set; }

        /// <summary>
        /// In this stub the action runs at once on the calling thread; Android's RunOnUiThread
        /// posts it to the UI thread when called from another thread.
        /// </summary>
        public void RunOnUiThread(Action action) => action();

        /// <summary>The orientation the activity asks the system for.</summary>
        public Android.Content.PM.ScreenOrientation RequestedOrientation { get; set; } = Android.Content.PM.ScreenOrientation.Unspecified;

        /// <summary>The intent that started the activity (the latest given to OnNewIntent after that).</summary>
        public Intent? Intent { get; set; }

        /// <summary>The intents launched for a result and not yet answered (the host answers them).</summary>
        public List<(Intent Intent, int RequestCode)> PendingActivityResults { get; } = new();

        /// <summary>
        /// This stub only records the request for the host to answer, where Android would launch
        /// the activity the intent names.
        /// </summary>
        public void StartActivityForResult(Intent intent, int requestCode) => PendingActivityResults.Add((intent, requestCode));

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent? data) { }
        protected virtual void OnRestart() { }
        protected virtual void OnNewIntent(Intent? intent) { }

        internal void PerformActivityResult(int requestCode, Result resultCode, Intent? data) => OnActivityResult(requestCode, resultCode, data);
        internal void PerformRestart() => OnRestart();
        internal void PerformNewIntent(Intent? intent)
        {
            Intent = intent;
            OnNewIntent(intent);
        }

        /// <summary>
        /// This stub only sets the flag; unlike Android, finishing here does not go on to pause,
        /// stop or destroy the activity.
        /// </summary>
        public virtual void Finish() => IsFinishing = true;

        /// <summary>The system's back press: without other handling it closes the activity.</summary>
        public virtual void OnBackPressed() => Finish();

        protected virtual void OnCreate(Bundle? savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }

        internal void PerformCreate(Bundle? bundle) => OnCreate(bundle);
        internal void PerformStart() => OnStart();
        internal void PerformResume() => OnResume();
        internal void PerformPause() => OnPause();
        internal void PerformStop() => OnStop();
        internal void PerformDestroy() => OnDestroy();
    }

    /// <summary>android.app.Instrumentation: calls an activity's lifecycle methods, as the system does.</summary>
    public class Instrumentation : Java.Lang.Object
    {
        public void CallActivityOnCreate(Activity activity, Bundle? icicle) => activity.PerformCreate(icicle);
        public void CallActivityOnStart(Activity activity) => activity.PerformStart();
        public void CallActivityOnResume(Activity activity) => activity.PerformResume();
        public void CallActivityOnPause(Activity activity) => activity.PerformPause();
        public void CallActivityOnStop(Activity activity) => activity.PerformStop();
        public void CallActivityOnDestroy(Activity activity) => activity.PerformDestroy();
        public void CallActivityOnRestart(Activity activity) => activity.PerformRestart();
        public void CallActivityOnNewIntent(Activity activity, Intent? intent) => activity.PerformNewIntent(intent);
        public void CallActivityOnActivityResult(Activity activity, int requestCode, Result resultCode, Intent? data) =>
            activity.PerformActivityResult(requestCode, resultCode, data);
    }

    public class Application : Context
    {
        private static Context? _context;

        /// <summary>The application context: the running Application once it exists.</summary>
        public static Context Context
        {
            // In this stub, reading Context before any Application has been constructed creates a
            // new Application. Mono.Android's Application.Context returns the context of the
            // running app.
            get => _context ??= new Application();
            internal set => _context = value;
        }

        public Application() => _context ??= this;

        /// <summary>Called once when the app's process starts, before any activity.</summary>
        public virtual void OnCreate() { }
    }

    /// <summary>A dialog window: records whether it is shown; the shown ones are listed in <see cref="ShowingDialogs"/>.</summary>
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        private static readonly List<Dialog> Showing = new();
        private IDialogInterfaceOnShowListener? _onShowListener;
        private IDialogInterfaceOnDismissListener? _onDismissListener;
        private Window? _window;

        public Dialog(Context context) : this(context, 0) { }

        public Dialog(Context context, int themeResId)
        {
            Context = context;
            ThemeResId = themeResId;
        }

        public static IReadOnlyList<Dialog> ShowingDialogs
        {
            get { lock (Showing) return Showing.ToList(); }
        }

        public Context Context { get; }
        public int ThemeResId { get; }
        public Window? Window => _window ??= new Window(Context);
        public bool IsShowing { get; private set; }
        public bool Cancelable { get; private set; } = true;
        public bool CanceledOnTouchOutside { get; private set; } = true;
        public View? ContentView { get; private set; }

        public event EventHandler? ShowEvent;
        public event EventHandler? DismissEvent;
        public event EventHandler? CancelEvent;

        public void SetContentView(View? view) => ContentView = view;
        public void SetCancelable(bool flag) => Cancelable = flag;
        public void SetCanceledOnTouchOutside(bool cancel) => CanceledOnTouchOutside = cancel;
        public void SetOnShowListener(IDialogInterfaceOnShowListener? listener) => _onShowListener = listener;
        public void SetOnDismissListener(IDialogInterfaceOnDismissListener? listener) => _onDismissListener = listener;

        public virtual void Show()
        {
            if (IsShowing) return;
            IsShowing = true;
            lock (Showing) Showing.Add(this);
            _onShowListener?.OnShow(this);
            ShowEvent?.Invoke(this, EventArgs.Empty);
        }

        public virtual void Hide() => IsShowing = false;

        public virtual void Dismiss()
        {
            bool wasShown;
            lock (Showing) wasShown = Showing.Remove(this);
            IsShowing = false;
            if (!wasShown) return;
            _onDismissListener?.OnDismiss(this);
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }

        public virtual void Cancel()
        {
            CancelEvent?.Invoke(this, EventArgs.Empty);
            Dismiss();
        }
    }
}
