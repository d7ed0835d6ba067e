// Stand-in for Android.Views (+ .Accessibility, .Animations, .InputMethods) (Mono.Android): views keep what is set
// on them; an inflated layout hands out a child view for each id asked for.
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    public enum ImportantForAccessibility { Auto = 0, Yes = 1, No = 2, NoHideDescendants = 4 }

    public enum TextAlignment { Inherit = 0, Gravity = 1, TextStart = 2, TextEnd = 3, Center = 4, ViewStart = 5, ViewEnd = 6 }

    public enum FocusSearchDirection { Backward = 1, Forward = 2, Left = 17, Up = 33, Right = 66, Down = 130 }

    [Flags]
    public enum GravityFlags { NoGravity = 0, Top = 48, Bottom = 80, Left = 3, Right = 5, Center = 17 }

    public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3, Outside = 4 }

    public interface IViewParent
    {
        void RequestDisallowInterceptTouchEvent(bool disallowIntercept);
    }

    public class View : Java.Lang.Object
    {
        public const int NoId = -1;

        public View(Context? context) => Context = context;

        public Context? Context { get; }
        public int Id { get; set; } = NoId;
        public IViewParent? Parent { get; internal set; }
        public virtual View RootView => Parent is View parent ? parent.RootView : this;
        public Android.OS.IBinder? WindowToken { get; } = new Android.OS.Binder();

        public bool Focusable { get; set; }
        public bool FocusableInTouchMode { get; set; }
        public bool IsFocused { get; private set; }
        public bool Enabled { get; set; } = true;
        public bool Clickable { get; set; }
        public ViewStates Visibility { get; set; } = ViewStates.Visible;
        public SystemUiFlags SystemUiFlags { get; set; }
        public string? ContentDescription { get; set; }
        public ImportantForAccessibility ImportantForAccessibility { get; set; }
        public TextAlignment TextAlignment { get; set; }
        public Drawable? Background { get; set; }
        public Android.Content.Res.ColorStateList? BackgroundTintList { get; set; }
        public ViewGroup.LayoutParams? LayoutParameters { get; set; }
        public (int Left, int Top, int Right, int Bottom) Padding { get; private set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public int ScrollX { get; private set; }
        public int ScrollY { get; private set; }
        public float TranslationX { get; set; }
        public float TranslationY { get; set; }
        public int Left { get; set; }
        public int Top { get; set; }
        public AccessibilityDelegate? AccessibilityDelegateCompat { get; private set; }
        public Android.Views.Animations.Animation? Animation { get; private set; }
        public List<Android.Views.Accessibility.EventTypes> SentAccessibilityEvents { get; } = new();

        public event EventHandler? Click;
        public event EventHandler<FocusChangeEventArgs>? FocusChange;

        private IOnTouchListener? _touchListener;

        public void SetBackgroundColor(Color color) => Background = new ColorDrawable(color);
        public void SetBackground(Drawable? background) => Background = background;
        public void SetBackgroundDrawable(Drawable? background) => Background = background;
        public void SetPadding(int left, int top, int right, int bottom) => Padding = (left, top, right, bottom);
        public void SetLayoutParams(ViewGroup.LayoutParams? layoutParams) => LayoutParameters = layoutParams;
        public void SetAccessibilityDelegate(AccessibilityDelegate? accessibilityDelegate) => AccessibilityDelegateCompat = accessibilityDelegate;
        public void SetOnTouchListener(IOnTouchListener? listener) => _touchListener = listener;
        public void StartAnimation(Android.Views.Animations.Animation animation) => Animation = animation;
        public void ClearAnimation() => Animation = null;

        public void SendAccessibilityEvent(Android.Views.Accessibility.EventTypes eventType) => SentAccessibilityEvents.Add(eventType);

        public float GetX() => Left + TranslationX;
        public float GetY() => Top + TranslationY;

        public void GetLocationOnScreen(int[] location)
        {
            var (x, y) = (0, 0);
            for (View? v = this; v != null; v = v.Parent as View)
            {
                x += v.Left - v.ScrollX;
                y += v.Top - v.ScrollY;
            }
            location[0] = x;
            location[1] = y;
        }

        public void GetDrawingRect(Rect outRect)
        {
            outRect.Left = ScrollX;
            outRect.Top = ScrollY;
            outRect.Right = ScrollX + Width;
            outRect.Bottom = ScrollY + Height;
        }

        public void ScrollTo(int x, int y) => (ScrollX, ScrollY) = (x, y);

        public bool PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
            return Click != null;
        }

        public bool CallOnClick() => PerformClick();

        public event EventHandler<LongClickEventArgs>? LongClick;

        /// <summary>The long press: tells the LongClick handlers; true when one handled it.</summary>
        public bool PerformLongClick()
        {
            var args = new LongClickEventArgs(true);
            LongClick?.Invoke(this, args);
            return LongClick != null && args.Handled;
        }

        public class LongClickEventArgs : EventArgs
        {
            public LongClickEventArgs(bool handled) => Handled = handled;
            public bool Handled { get; set; }
        }

        public virtual bool OnTouchEvent(MotionEvent? e)
        {
            if (e?.Action == MotionEventActions.Up && Clickable)
                return PerformClick();
            return false;
        }

        public bool RequestFocus()
        {
            if (IsFocused) return true;
            IsFocused = true;
            OnFocusChanged(true, FocusSearchDirection.Down, null);
            FocusChange?.Invoke(this, new FocusChangeEventArgs(true));
            return true;
        }

        public void ClearFocus()
        {
            if (!IsFocused) return;
            IsFocused = false;
            OnFocusChanged(false, FocusSearchDirection.Down, null);
            FocusChange?.Invoke(this, new FocusChangeEventArgs(false));
        }

        protected virtual void OnFocusChanged(bool gainFocus, FocusSearchDirection direction, Rect? previouslyFocusedRect) { }

        public View? FindViewById(int id) => FindViewTraversal(id, typeof(View));

        public T? FindViewById<T>(int id) where T : View => FindViewTraversal(id, typeof(T)) as T;

        /// <summary>Runs the action on the main thread's message loop.</summary>
        public bool Post(Action action) => new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(action);

        protected internal virtual View? FindViewTraversal(int id, Type wanted) => id == Id ? this : null;

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus) => HasFocus = hasFocus;
            public bool HasFocus { get; }
        }

        public interface IOnTouchListener
        {
            bool OnTouch(View? v, MotionEvent? e);
        }

        /// <summary>View.AccessibilityDelegate: base of the app's accessibility delegates.</summary>
        public class AccessibilityDelegate : Java.Lang.Object
        {
            public virtual void OnInitializeAccessibilityNodeInfo(View? host, Android.Views.Accessibility.AccessibilityNodeInfo? info) { }
        }
    }

    public class ViewGroup : View, IViewParent
    {
        private readonly List<View> _children = new();

        public ViewGroup(Context? context) : base(context) { }

        public IReadOnlyList<View> Children => _children;
        public int ChildCount => _children.Count;
        public bool DisallowInterceptTouchEvent { get; private set; }

        public View? GetChildAt(int index) => index >= 0 && index < _children.Count ? _children[index] : null;

        public void AddView(View child) => AddView(child, _children.Count);

        public void AddView(View child, int index)
        {
            (child.Parent as ViewGroup)?.RemoveView(child);
            _children.Insert(System.Math.Clamp(index, 0, _children.Count), child);
            child.Parent = this;
        }

        public void RemoveView(View child)
        {
            if (_children.Remove(child))
                child.Parent = null;
        }

        public void RequestDisallowInterceptTouchEvent(bool disallowIntercept) => DisallowInterceptTouchEvent = disallowIntercept;

        /// <summary>Moves the rect from the descendant's coordinates into this group's.</summary>
        public void OffsetDescendantRectToMyCoords(View descendant, Rect rect)
        {
            for (View? v = descendant; v != null && v != this; v = v.Parent as View)
                rect.Offset(v.Left - v.ScrollX, v.Top - v.ScrollY);
        }

        protected internal override View? FindViewTraversal(int id, Type wanted)
        {
            if (id == Id) return this;
            foreach (var child in _children)
                if (child.FindViewTraversal(id, wanted) is { } found)
                    return found;
            return null;
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;
            public LayoutParams(int width, int height) => (Width, Height) = (width, height);
            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }
            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }
            public void SetMargins(int left, int top, int right, int bottom) =>
                (LeftMargin, TopMargin, RightMargin, BottomMargin) = (left, top, right, bottom);
        }
    }

    /// <summary>
    /// The view tree of an inflated layout resource. The layout's views are made the first time their id is
    /// looked up, as the type the caller asks for, and then kept: what is set on them stays.
    /// </summary>
    public sealed class InflatedLayout : ViewGroup
    {
        public InflatedLayout(Context? context, int layoutResId) : base(context) => LayoutResId = layoutResId;

        public int LayoutResId { get; }

        protected internal override View? FindViewTraversal(int id, Type wanted)
        {
            if (base.FindViewTraversal(id, wanted) is { } existing)
                return existing;
            if (id == NoId || wanted.IsAbstract)
                return null;
            // No layout files here: a view the layout names comes plain, on a shape background (a GradientDrawable).
            var view = (View)Activator.CreateInstance(wanted, Context)!;
            view.Id = id;
            view.Background = new Android.Graphics.Drawables.GradientDrawable();
            AddView(view);
            return view;
        }
    }

    public sealed class LayoutInflater : Java.Lang.Object
    {
        private readonly Context? _context;
        private LayoutInflater(Context? context) => _context = context;

        public static LayoutInflater From(Context? context) => new(context);

        public View Inflate(int resource, ViewGroup? root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup? root, bool attachToRoot)
        {
            var layout = new InflatedLayout(_context ?? root?.Context, resource);
            if (attachToRoot)
                root!.AddView(layout);
            return layout;
        }
    }

    public sealed class MotionEvent : Java.Lang.Object
    {
        public MotionEvent(MotionEventActions action, float x, float y) => (Action, _x, _y) = (action, x, y);
        private readonly float _x;
        private readonly float _y;
        public MotionEventActions Action { get; }
        public MotionEventActions ActionMasked => Action;
        public float GetX() => _x;
        public float GetY() => _y;
        public float RawX => _x;
        public float RawY => _y;
    }

    public class GestureDetector : Java.Lang.Object
    {
        public class SimpleOnGestureListener : Java.Lang.Object
        {
            public virtual bool OnFling(MotionEvent? e1, MotionEvent? e2, float velocityX, float velocityY) => false;
        }
    }

    public interface IMenu { }

    public interface IMenuItem { }

    public abstract class ActionMode : Java.Lang.Object
    {
        public interface ICallback
        {
            bool OnCreateActionMode(ActionMode? mode, IMenu? menu);
            bool OnPrepareActionMode(ActionMode? mode, IMenu? menu);
            bool OnActionItemClicked(ActionMode? mode, IMenuItem? item);
            void OnDestroyActionMode(ActionMode? mode);
        }
    }

    /// <summary>A window: its decor view holds the content view (android.R.id.content).</summary>
    public class Window : Java.Lang.Object
    {
        public Window(Context? context)
        {
            DecorView = new ViewGroup(context);
            var content = new ViewGroup(context) { Id = Android.Resource.Id.Content };
            ((ViewGroup)DecorView).AddView(content);
        }

        public View DecorView { get; }
        public (int Width, int Height) Layout { get; private set; }
        public int WindowAnimations { get; private set; }

        public void SetLayout(int width, int height) => Layout = (width, height);
        public void SetWindowAnimations(int resId) => WindowAnimations = resId;

        public Android.Graphics.Drawables.Drawable? BackgroundDrawable { get; private set; }
        public Android.Graphics.Color StatusBarColor { get; private set; }
        public Android.Graphics.Color NavigationBarColor { get; private set; }
        public IWindowInsetsController? InsetsController { get; } = new WindowInsetsController();

        public void SetBackgroundDrawable(Android.Graphics.Drawables.Drawable? drawable) => BackgroundDrawable = drawable;
        public void SetStatusBarColor(Android.Graphics.Color color) => StatusBarColor = color;
        public void SetNavigationBarColor(Android.Graphics.Color color) => NavigationBarColor = color;
    }

    public interface IWindowInsetsController
    {
        int SystemBarsAppearance { get; }
        void SetSystemBarsAppearance(int appearance, int mask);
    }

    internal sealed class WindowInsetsController : Java.Lang.Object, IWindowInsetsController
    {
        public int SystemBarsAppearance { get; private set; }
        public void SetSystemBarsAppearance(int appearance, int mask) => SystemBarsAppearance = (SystemBarsAppearance & ~mask) | (appearance & mask);
    }

    [Flags]
    public enum SystemUiFlags
    {
        Visible = 0,
        LightStatusBar = 8192,
        LightNavigationBar = 16,
    }

    public sealed class ViewConfiguration : Java.Lang.Object
    {
        public static int LongPressTimeout => 400;
        public int ScaledTouchSlop => 24;
        public static ViewConfiguration? Get(Context? context) => new();
    }

    public enum WindowManagerTypes
    {
        ApplicationOverlay = 2038,
    }

    [Flags]
    public enum WindowManagerFlags
    {
        NotFocusable = 8,
        NotTouchModal = 32,
        WatchOutsideTouch = 262144,
    }

    public class WindowManagerLayoutParams : ViewGroup.LayoutParams
    {
        public WindowManagerLayoutParams(int w, int h, WindowManagerTypes type, WindowManagerFlags flags, Android.Graphics.Format format)
            : base(w, h) => (Type, Flags, Format) = (type, flags, format);

        public WindowManagerTypes Type { get; }
        public WindowManagerFlags Flags { get; }
        public Android.Graphics.Format Format { get; }
        public GravityFlags Gravity { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
    }

    public interface IWindowManager : IDisposable
    {
        void AddView(View? view, ViewGroup.LayoutParams? @params);
        void RemoveView(View? view);
        void UpdateViewLayout(View? view, ViewGroup.LayoutParams? @params);
    }

    /// <summary>The window manager: keeps the views added over other apps with their layout.</summary>
    public sealed class WindowManager : Java.Lang.Object, IWindowManager
    {
        private readonly Dictionary<View, ViewGroup.LayoutParams?> _views = new();

        public IReadOnlyDictionary<View, ViewGroup.LayoutParams?> Views
        {
            get { lock (_views) return new Dictionary<View, ViewGroup.LayoutParams?>(_views); }
        }

        public void AddView(View? view, ViewGroup.LayoutParams? @params) { lock (_views) _views[view!] = @params; }
        public void RemoveView(View? view) { lock (_views) _views.Remove(view!); }
        public void UpdateViewLayout(View? view, ViewGroup.LayoutParams? @params)
        {
            lock (_views)
            {
                if (_views.ContainsKey(view!)) _views[view!] = @params;
            }
        }
    }
}

namespace Android.Views.Accessibility
{
    public enum EventTypes { ViewClicked = 1, ViewFocused = 8, ViewHoverEnter = 128 }

    public class AccessibilityNodeInfo : Java.Lang.Object
    {
        public string? ClassName { get; set; }
        public string? ContentDescription { get; set; }
        public bool Focusable { get; set; }
        public bool Checkable { get; set; }
        public bool Checked { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Heading { get; set; }
    }
}

namespace Android.Views.Animations
{
    public enum Dimension { Absolute = 0, RelativeToSelf = 1, RelativeToParent = 2 }

    public interface IInterpolator { }

    public class LinearInterpolator : Java.Lang.Object, IInterpolator { }

    public abstract class Animation : Java.Lang.Object
    {
        public long Duration { get; set; }
        public int RepeatCount { get; set; }
        public IInterpolator? Interpolator { get; set; }
    }

    public class RotateAnimation : Animation
    {
        public RotateAnimation(float fromDegrees, float toDegrees, Dimension pivotXType, float pivotXValue, Dimension pivotYType, float pivotYValue) =>
            (FromDegrees, ToDegrees) = (fromDegrees, toDegrees);
        public float FromDegrees { get; }
        public float ToDegrees { get; }
    }
}

namespace Android.Views.InputMethods
{
    public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1, NotAlways = 2 }

    public enum ImeAction { Unspecified = 0, None = 1, Go = 2, Search = 3, Send = 4, Next = 5, Done = 6 }

    /// <summary>The soft keyboard: records whether it is shown.</summary>
    public class InputMethodManager : Java.Lang.Object
    {
        public bool IsKeyboardShown { get; private set; }

        public bool ShowSoftInput(View? view, int flags) => IsKeyboardShown = true;

        public bool HideSoftInputFromWindow(Android.OS.IBinder? windowToken, HideSoftInputFlags flags)
        {
            var wasShown = IsKeyboardShown;
            IsKeyboardShown = false;
            return wasShown;
        }

        public bool HideSoftInputFromWindow(Android.OS.IBinder? windowToken, int flags) =>
            HideSoftInputFromWindow(windowToken, (HideSoftInputFlags)flags);
    }
}
