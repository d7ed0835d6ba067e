// Stand-in for Google.Android.Material (BottomSheet, Button, Snackbar): the bottom-sheet dialog and fragment,
// the material button, and a snackbar that sits in its parent view while shown and tells its callbacks when it
// goes.
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Google.Android.Material.BottomSheet
{
    public class BottomSheetBehavior : Java.Lang.Object
    {
        public int MaxHeight { get; set; } = -1;
    }

    public class BottomSheetDialog : AndroidX.AppCompat.App.AppCompatDialog
    {
        public BottomSheetDialog(Context context) : base(context) { }
        public BottomSheetDialog(Context context, int theme) : base(context, theme) { }
        public BottomSheetBehavior Behavior { get; } = new();
    }

    public class BottomSheetDialogFragment : AndroidX.Fragment.App.DialogFragment
    {
        public override global::Android.App.Dialog? OnCreateDialog(global::Android.OS.Bundle? savedInstanceState) =>
            new BottomSheetDialog(Activity!, Theme);
    }
}

namespace Google.Android.Material.Button
{
    public class MaterialButton : AndroidX.AppCompat.Widget.AppCompatButton
    {
        public MaterialButton(Context? context) : base(context) { }
    }
}

namespace Google.Android.Material.Snackbar
{
    public class Snackbar : Java.Lang.Object
    {
        public const int LengthIndefinite = -2;
        public const int LengthShort = -1;
        public const int LengthLong = 0;

        /// <summary>Why a snackbar went (BaseTransientBottomBar.BaseCallback DISMISS_EVENT_*).</summary>
        public const int DismissEventTimeout = 2;
        public const int DismissEventManual = 3;

        private readonly ViewGroup _parent;
        private readonly List<Callback> _callbacks = new();
        private System.Threading.Timer? _timer;
        private bool _dismissed;

        private Snackbar(ViewGroup parent, string text, int duration)
        {
            _parent = parent;
            Text = text;
            Duration = duration;
            View = new SnackbarLayout(parent.Context)
            {
                LayoutParameters = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent),
                Background = new global::Android.Graphics.Drawables.GradientDrawable(),
            };
        }

        public string Text { get; }
        public int Duration { get; }
        public SnackbarLayout View { get; }
        public bool IsShown => View.Parent != null;

        /// <summary>Makes a snackbar for the nearest content view above the given view.</summary>
        public static Snackbar Make(global::Android.Views.View view, string text, int duration)
        {
            ViewGroup? parent = null;
            // Any ViewGroup on the way up becomes the fallback here, where Material stops at once
            // at a CoordinatorLayout and otherwise takes only a FrameLayout.
            for (var v = view; v != null; v = v.Parent as global::Android.Views.View)
            {
                if (v is ViewGroup group)
                {
                    parent = group;
                    if (group.Id == global::Android.Resource.Id.Content)
                        break;
                }
            }
            return new Snackbar(parent ?? throw new ArgumentException("No suitable parent found from the given view.", nameof(view)), text, duration);
        }

        public Snackbar AddCallback(Callback? callback)
        {
            if (callback != null)
                _callbacks.Add(callback);
            return this;
        }

        public Snackbar RemoveCallback(Callback? callback)
        {
            if (callback != null)
                _callbacks.Remove(callback);
            return this;
        }

        /// <summary>Adds the snackbar's view to its parent; a timed one goes by itself after its duration (ms).</summary>
        public void Show()
        {
            // The view is added at once, without Material's animation or its queue that shows one
            // snackbar at a time.
            _parent.AddView(View);
            foreach (var callback in _callbacks.ToList())
                callback.OnShown(this);
            // Only a positive duration starts a timer: LengthShort and LengthLong, which Material
            // turns into fixed short and long times, never time out here.
            if (Duration > 0)
                _timer = new System.Threading.Timer(_ => DismissWith(DismissEventTimeout), null, Duration, System.Threading.Timeout.Infinite);
        }

        public void Dismiss() => DismissWith(DismissEventManual);

        private void DismissWith(int dismissEvent)
        {
            lock (_callbacks)
            {
                if (_dismissed) return;
                _dismissed = true;
            }
            _timer?.Dispose();
            _parent.RemoveView(View);
            foreach (var callback in _callbacks.ToList())
                callback.OnDismissed(this, dismissEvent);
        }

        public class SnackbarLayout : FrameLayout
        {
            public SnackbarLayout(Context? context) : base(context) { }
        }

        public abstract class Callback : Java.Lang.Object
        {
            public virtual void OnShown(Snackbar sb) { }
            public virtual void OnDismissed(Snackbar transientBottomBar, int e) { }
        }
    }
}
