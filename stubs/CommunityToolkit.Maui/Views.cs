// Stand-in for CommunityToolkit.Maui.Views (Popup, ShowPopup), CommunityToolkit.Maui.Core.Views (MauiPopup, the
// Android dialog of a popup) and CommunityToolkit.Maui.Alerts (DisplaySnackbar): popups and snackbars record that
// they are shown.
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace CommunityToolkit.Maui.Views
{
    public class Popup : Element
    {
        public static readonly BindableProperty ContentProperty =
            BindableProperty.Create(nameof(Content), typeof(View), typeof(Popup));

        public View? Content
        {
            get => (View?)GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        public bool IsOpen { get; private set; }

        public event EventHandler? Opened;
        public event EventHandler? Closed;

        internal void Open(Page page)
        {
            Parent = page;
            IsOpen = true;
            Opened?.Invoke(this, EventArgs.Empty);
        }

        public void Close()
        {
            if (!IsOpen) return;
            IsOpen = false;
            PopupExtensions.Remove(this);
            Closed?.Invoke(this, EventArgs.Empty);
        }
    }

    public static class PopupExtensions
    {
        private static readonly List<Popup> Open = new();

        /// <summary>The popups open now, oldest first.</summary>
        public static IReadOnlyList<Popup> OpenPopups
        {
            get { lock (Open) return Open.ToList(); }
        }

        /// <summary>
        /// Nothing is drawn here: the popup is only added to the list, given the page as Parent and
        /// sent Opened.
        /// </summary>
        public static void ShowPopup(this Page page, Popup popup)
        {
            lock (Open) Open.Add(popup);
            popup.Open(page);
        }

        internal static void Remove(Popup popup)
        {
            lock (Open) Open.Remove(popup);
        }
    }
}

namespace CommunityToolkit.Maui.Core.Views
{
    /// <summary>The Android dialog that shows a popup.</summary>
    public class MauiPopup : Android.App.Dialog
    {
        /// <summary>
        /// SetElement only keeps the popup here; the toolkit's MauiPopup also builds the dialog's
        /// content from it.
        /// </summary>
        public MauiPopup(Android.Content.Context context, IMauiContext mauiContext) : base(context) => MauiContext = mauiContext;

        public IMauiContext MauiContext { get; }
        public CommunityToolkit.Maui.Views.Popup? VirtualView { get; private set; }

        public void SetElement(CommunityToolkit.Maui.Views.Popup? element) => VirtualView = element;
    }
}

namespace CommunityToolkit.Maui.Alerts
{
    /// <summary>A snackbar: shown ones are listed in <see cref="Showing"/> until dismissed or their time is up.</summary>
    public sealed class Snackbar
    {
        private static readonly List<Snackbar> Shown = new();

        private Snackbar(string text, Action? action, string actionButtonText, TimeSpan duration) =>
            (Text, Action, ActionButtonText, Duration) = (text, action, actionButtonText, duration);

        public string Text { get; }
        public Action? Action { get; }
        public string ActionButtonText { get; }
        public TimeSpan Duration { get; }

        public static IReadOnlyList<Snackbar> Showing
        {
            get { lock (Shown) return Shown.ToList(); }
        }

        public static Snackbar Make(string message, Action? action = null, string actionButtonText = "OK", TimeSpan? duration = null) =>
            new(message, action, actionButtonText, duration ?? TimeSpan.FromSeconds(3));

        public Task Show(CancellationToken token = default)
        {
            lock (Shown) Shown.Add(this);
            // The token is ignored, so cancelling it neither stops the showing nor dismisses
            // early; the snackbar leaves Showing after Duration or on Dismiss.
            _ = Task.Delay(Duration, CancellationToken.None).ContinueWith(_ => Dismiss(), TaskScheduler.Default);
            return Task.CompletedTask;
        }

        public Task Dismiss(CancellationToken token = default)
        {
            lock (Shown) Shown.Remove(this);
            return Task.CompletedTask;
        }
    }

    public static class SnackbarVisualElementExtensions
    {
        public static Task DisplaySnackbar(this VisualElement visualElement, string message, Action? action = null, string actionButtonText = "OK", TimeSpan? duration = null, CancellationToken token = default) =>
            Snackbar.Make(message, action, actionButtonText, duration).Show(token);
    }
}
