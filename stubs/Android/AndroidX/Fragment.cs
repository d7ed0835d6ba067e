// Stand-in for AndroidX.Fragment.App and AndroidX.AppCompat (App, Widget): fragments whose lifecycle calls come
// in order when shown and dismissed, the fragment manager, AppCompat activity, alert dialog and widgets.
using Android.Content;
using Android.OS;
using Android.Views;
using AndroidX.Lifecycle;

namespace AndroidX.Fragment.App
{
    public class FragmentActivity : AndroidX.Activity.ComponentActivity
    {
        private FragmentManager? _fragmentManager;
        public FragmentManager SupportFragmentManager => _fragmentManager ??= new FragmentManager(this);
    }

    public class FragmentManager : Java.Lang.Object
    {
        private readonly List<Fragment> _fragments = new();
        internal FragmentManager(FragmentActivity activity) => Activity = activity;

        internal FragmentActivity Activity { get; }
        public IList<Fragment> Fragments => _fragments.ToList();

        internal void Add(Fragment fragment, string? tag)
        {
            fragment.Tag = tag;
            _fragments.Add(fragment);
        }

        internal void Remove(Fragment fragment) => _fragments.Remove(fragment);
    }

    public class Fragment : Java.Lang.Object, ILifecycleOwner
    {
        private readonly LifecycleRegistry _lifecycle;

        public Fragment() => _lifecycle = new LifecycleRegistry(this);

        public global::AndroidX.Lifecycle.Lifecycle Lifecycle => _lifecycle;
        public FragmentActivity? Activity { get; private set; }
        public Context? Context => Activity;
        public View? View { get; private set; }
        public string? Tag { get; internal set; }
        public bool IsAdded => Activity != null;

        public virtual void OnCreate(Bundle? savedInstanceState) { }
        public virtual View? OnCreateView(LayoutInflater inflater, ViewGroup? container, Bundle? savedInstanceState) => null;
        public virtual void OnViewCreated(View view, Bundle? savedInstanceState) { }
        public virtual void OnStart() { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnStop() { }
        public virtual void OnDestroyView() { }
        public virtual void OnDestroy() { }

        /// <summary>Attaches to the manager's activity and runs create, create-view, view-created, start and resume.</summary>
        internal virtual void PerformAdd(FragmentManager manager, string? tag)
        {
            Activity = manager.Activity;
            manager.Add(this, tag);
            OnCreate(null);
            _lifecycle.HandleLifecycleEvent(global::AndroidX.Lifecycle.Lifecycle.Event.OnCreate);
            BeforeCreateView();
            View = OnCreateView(LayoutInflater.From(Activity), null, null);
            if (View != null)
                OnViewCreated(View, null);
            AfterCreateView();
            // Start and resume follow whatever the activity's own state is, whereas AndroidX never
            // moves a fragment past its host's state.
            OnStart();
            _lifecycle.HandleLifecycleEvent(global::AndroidX.Lifecycle.Lifecycle.Event.OnStart);
            OnResume();
            _lifecycle.HandleLifecycleEvent(global::AndroidX.Lifecycle.Lifecycle.Event.OnResume);
        }

        /// <summary>Runs pause, stop, destroy-view and destroy, then detaches.</summary>
        internal void PerformRemove()
        {
            if (Activity is not { } activity)
                return;
            OnPause();
            _lifecycle.HandleLifecycleEvent(global::AndroidX.Lifecycle.Lifecycle.Event.OnPause);
            OnStop();
            _lifecycle.HandleLifecycleEvent(global::AndroidX.Lifecycle.Lifecycle.Event.OnStop);
            OnDestroyView();
            View = null;
            OnDestroy();
            _lifecycle.HandleLifecycleEvent(global::AndroidX.Lifecycle.Lifecycle.Event.OnDestroy);
            activity.SupportFragmentManager.Remove(this);
            Activity = null;
        }

        private protected virtual void BeforeCreateView() { }
        private protected virtual void AfterCreateView() { }
    }

    public class DialogFragment : Fragment
    {
        public const int StyleNormal = 0;

        public Android.App.Dialog? Dialog { get; private set; }
        public int Style { get; private set; }
        public int Theme { get; private set; }

        /// <summary>
        /// Style is only stored; nothing in this stub applies it to the dialog's window, as
        /// AndroidX does.
        /// </summary>
        public void SetStyle(int style, int theme) => (Style, Theme) = (style, theme);

        public virtual Android.App.Dialog? OnCreateDialog(Bundle? savedInstanceState) => new Android.App.Dialog(Activity!, Theme);

        public virtual void OnCancel(IDialogInterface dialog) { }

        /// <summary>
        /// Show runs the whole add, through resume, before it returns; AndroidX commits a
        /// transaction that runs later.
        /// </summary>
        public void Show(FragmentManager manager, string? tag) => PerformAdd(manager, tag);

        public virtual void Dismiss() => DismissInternal();

        public void DismissAllowingStateLoss() => DismissInternal();

        private void DismissInternal()
        {
            Dialog?.Dismiss();
            PerformRemove();
        }

        private protected override void BeforeCreateView()
        {
            Dialog = OnCreateDialog(null);
            if (Dialog != null)
                Dialog.CancelEvent += (_, _) => OnCancel(Dialog);
        }

        private protected override void AfterCreateView()
        {
            Dialog?.SetContentView(View);
            Dialog?.Show();
        }
    }
}

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : AndroidX.Fragment.App.FragmentActivity { }

    public class AppCompatDialog : AndroidX.Activity.ComponentDialog
    {
        public AppCompatDialog(Context context) : base(context) { }
        public AppCompatDialog(Context context, int theme) : base(context, theme) { }
    }

    public class AlertDialog : AppCompatDialog
    {
        protected AlertDialog(Context context) : base(context) { }

        public string? Title { get; private set; }

        public class Builder : Java.Lang.Object
        {
            private readonly Context _context;
            private bool _cancelable = true;
            private View? _view;
            private string? _title;

            public Builder(Context context) => _context = context;

            public Builder SetCancelable(bool cancelable) { _cancelable = cancelable; return this; }
            public Builder SetView(View? view) { _view = view; return this; }
            public Builder SetTitle(Java.Lang.ICharSequence? title) { _title = title?.ToString(); return this; }

            public AlertDialog Create()
            {
                var dialog = new AlertDialog(_context) { Title = _title };
                dialog.SetCancelable(_cancelable);
                dialog.SetContentView(_view);
                return dialog;
            }
        }
    }
}

namespace AndroidX.AppCompat.Widget
{
    public class AppCompatTextView : Android.Widget.TextView
    {
        public AppCompatTextView(Context? context) : base(context) { }
    }

    public class AppCompatEditText : Android.Widget.EditText
    {
        public AppCompatEditText(Context? context) : base(context) { }
    }

    public class AppCompatButton : Android.Widget.Button
    {
        public AppCompatButton(Context? context) : base(context) { }
    }
}
