/*
 * Shows a custom-styled Material snackbar on Android as an on-screen overlay, with a type-coloured
 * indicator, a title and optional icon, description, footer, and close or action button. Show
 * records the options and hands off to the base overlay. CreateOverlayView builds the platform
 * snackbar and fills an inflated layout according to the flags. AttachOverlayToParent shows it and
 * listens for dismissal, and PerformShowingAnimation adds the accessibility setup. Buttons,
 * CloseSnackbar and platform dismissal (timeout or swipe) all end in DetachOverlayFromParent,
 * which drops the shared _platformSnackbar, calls Clean and raises OnDetachedFromParent.
 */
using System;

using AndroidX.CardView.Widget;

using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Views.Accessibility;
using Android.Views.InputMethods;
using Android.Widget;

using Google.Android.Material.Snackbar;

using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls.Platform;
using Microsoft.Maui.Platform;
using Microsoft.Maui.Primitives;

using Components.MAUI.Constants;
using Components.MAUI.Interfaces;
using Components.MAUI.Localization;
using Components.MAUI.Others;
using Components.MAUI.Platforms.Android.Abstact;
using Components.MAUI.Platforms.Android.Extensions;
using Components.MAUI.Providers;
using Java.Util;
using Color = Microsoft.Maui.Graphics.Color;
using ResourceDesigner = _Microsoft.Android.Resource.Designer.Resource;

using ImageButton = Android.Widget.ImageButton;

namespace Components.MAUI.Platforms.Android.Components;

public class Snackbar : AndroidOnScreenOverlay, ISnackbar, IDisposable
{
    #region Fields

    /// <summary>
    /// Applied to the title and description views. It is kept as a field so Dispose can release it.
    /// </summary>
    private global::Android.Views.View.AccessibilityDelegate _accessibilityDelegate;
    /// <summary>
    /// Set on the snackbar root so that focus goes to the text views rather than the container.
    /// </summary>
    private global::Android.Views.View.AccessibilityDelegate _noFocusDelegate;
    /// <summary>
    /// Main-looper handler that posts the delayed accessibility announcement. It is disposed in
    /// Dispose.
    /// </summary>
    private Handler _handler;
    /// <summary>
    /// Created in CreateOverlayView and set to null on detach. Every later use is null-conditional
    /// because detach may already have run.
    /// </summary>
    private Google.Android.Material.Snackbar.Snackbar _platformSnackbar;
    /// <summary>
    /// Created anew on each attach. Dismissal of the platform snackbar reaches
    /// DetachOverlayFromParent through it.
    /// </summary>
    private SnackbarCallback _snackbarCallback;
    private bool _disposed = false;

    #endregion

    #region Constructor / Destructor

    public Snackbar()
    {
	}

    #endregion

    #region ISnackbar implementation

    
    public SnackbarType Type { get; set; }

    
    public string Title { get; set; }

    
    public string Description { get; set; }

    
    public string Footer { get; set; }

    
    /// <summary>
    /// Used as the platform display length only when IsAutoDismissible is true.
    /// </summary>
    public TimeSpan Duration { get; set; }

    
    public SnackbarPositioning Positioning { get; set; }

    
    public bool HasIcon { get; set; }

    
    public bool HasCloseButton { get; set; }

    
    /// <summary>
    /// Delay in milliseconds before the title is announced. When null, PerformShowingAnimation uses
    /// 200.
    /// </summary>
    public long? ReadingDelay { get; set; }

    public string IconResourceName { get; set; }

    public string ActionButtonTitle { get; set; }

    public EventHandler ActionButtonAction { get; set; }

    public bool IsAutoDismissible { get; set; }

    /// <summary>
    /// When true, the title may span several lines instead of one.
    /// </summary>
    public bool HasWrappedText { get; set; }

    /// <summary>
    /// Goes through PerformHidingAnimation, so it ends in a full detach, like the close button
    /// does.
    /// </summary>
    public void CloseSnackbar()
    {
        PerformHidingAnimation();
    }

    public event EventHandler OnDetachedFromParent;

    #endregion

    protected override bool DismissOnPageChange => true;

    #region Override Methods

    public void Show(
        IView anchor,
        SnackbarType type,
        string title,
        TimeSpan? duration = null,
        SnackbarPositioning positioning = SnackbarPositioning.Top,
        bool isAutoDismissible = true,
        bool hasCloseButton = false
    )
    {
        Type = type;
        Title = title;
        // A null duration falls back to three seconds. Other options such as HasIcon or
        // Description are not touched here, so values set earlier stay in effect.
        Duration = duration ?? TimeSpan.FromSeconds(3);
        Positioning = positioning;
        IsAutoDismissible = isAutoDismissible;
        HasCloseButton = hasCloseButton;

        base.Show(anchor, true);
    }

    protected override void CreateOverlayView()
    {
        // The duration is passed in milliseconds: the 3 second default becomes 3000. A
        // non-auto-dismissible snackbar uses LengthIndefinite and stays until a button or
        // CloseSnackbar removes it.
        _platformSnackbar = Google.Android.Material.Snackbar.Snackbar.Make(
            OnScreenOverlayParentView,
            string.Empty,
            IsAutoDismissible ? (int)Duration.TotalMilliseconds : Google.Android.Material.Snackbar.Snackbar.LengthIndefinite
        );

        var rootView = _platformSnackbar.View;

        // If the root is not the Material SnackbarLayout, or its background below is not a
        // GradientDrawable, the method stops early. The platform snackbar then still shows, but
        // without the custom content.
        if (rootView is not Google.Android.Material.Snackbar.Snackbar.SnackbarLayout snackbarView )
        {
            return;
        }

        // Padding is removed so that the inflated layout fills the rounded background.
        snackbarView.SetPadding(0, 0, 0, 0);

        // The Thickness only carries four identical 4 dp corner radii.
        var radius = new Thickness(
            4.ToDensityIndependentPixel(),
            4.ToDensityIndependentPixel(),
            4.ToDensityIndependentPixel(),
            4.ToDensityIndependentPixel()
        );

        if (rootView.Background is not GradientDrawable gradientDrawable)
        {
            return;
        }

        gradientDrawable.SetColor(
            DarkThemeProvider.IsDarkModeEnabled
                ? ColorsConstants.DarkThemeSnackbarBackgroundColor.ToPlatform()
                : global::Android.Graphics.Color.White
        );
        
        // SetCornerRadii takes x/y pairs for the top-left, top-right, bottom-right and bottom-left
        // corners. All eight values are 4 dp, so every corner is rounded equally.
        gradientDrawable.SetCornerRadii(
        [
            (float)radius.Left,
            (float)radius.Left,
            (float)radius.Top,
            (float)radius.Top,
            (float)radius.Right,
            (float)radius.Right,
            (float)radius.Bottom,
            (float)radius.Bottom
        ]);

        snackbarView.SetBackground(gradientDrawable);

        SetPositioning(Positioning, snackbarView);

        var activity = GetMauiActivity();

        // The layout is inflated with no parent root and is attached by the next line.
        var view = activity.LayoutInflater.Inflate(ResourceDesigner.Layout.layout_snackbar, null);

        // Index 0 places the custom layout before the children the Material layout already holds.
        snackbarView.AddView(view, 0);

        SetColorIndicator(view);

        SetTitle(view);

        SetElevation(view);

        if (HasIcon)
        {
            SetIcon(view);
        }

        // The close button takes precedence: when it is shown, the action button is not set up
        // even if HasActionButton is true.
        if (HasCloseButton)
        {
            SetCloseButton(view);
        }
        else if (((ISnackbar)this).HasActionButton)
        {
            SetActionButton(view);
        }

        if (((ISnackbar)this).HasDescription)
        {
            SetDescription(view);
        }

        if (((ISnackbar)this).HasFooter)
        {
            SetFooter(view);
        }
    }

    private static void SetElevation(global::Android.Views.View view)
    {
        var cardView = view?.FindViewById<CardView>(ResourceDesigner.Id.snackbar_card);
        
        if (cardView != null)
        {
            // Zero elevation removes the card's own shadow inside the snackbar.
            cardView.CardElevation = 0;
        }
    }

    

    protected override void AttachOverlayToParent()
    {
        _snackbarCallback = new SnackbarCallback(this);

        // The callback is added after Show and only while attached. DetachOverlayFromParent
        // removes it again.
        _platformSnackbar?.Show();

        _platformSnackbar?.AddCallback(_snackbarCallback);

        base.AttachOverlayToParent();
    }

    protected override void DetachOverlayFromParent()
    {
        // The callback is removed before Dismiss so that the resulting OnDismissed does not call
        // DetachOverlayFromParent a second time.
        _platformSnackbar?.RemoveCallback(_snackbarCallback);
        _platformSnackbar?.Dismiss();
        _platformSnackbar = null;

        ((ISnackbar)this).Clean();

        base.DetachOverlayFromParent();

        // Raised last, after Clean and the base detach have run.
        OnDetachedFromParent?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Forwards every platform dismissal, such as a timeout or a swipe, to the owning overlay's
    /// detach.
    /// </summary>
    private sealed class SnackbarCallback : Google.Android.Material.Snackbar.Snackbar.Callback
    {
        private readonly Snackbar _snackbar;

        public SnackbarCallback(Snackbar snackbar)
        {
            _snackbar = snackbar;
        }

        public override void OnDismissed(Google.Android.Material.Snackbar.Snackbar transientBottomBar, int e)
        {
            base.OnDismissed(transientBottomBar, e);

            _snackbar.DetachOverlayFromParent();
        }
    }

    protected override void PerformShowingAnimation()
    {
        base.PerformShowingAnimation();
        
        // Attaching here shows the platform snackbar, so the accessibility setup below finds its
        // views.
        AttachOverlayToParent();

        if (_platformSnackbar?.View == null)
        {
            return;
        }

        // Without platform accessibility, no delegates are set and no delayed announcement is
        // posted.
        if (!((ISnackbar)this).UsePlatformAccessibility)
        {
            return;
        }

        var titleView = _platformSnackbar.View?.FindViewById<TextView>(ResourceDesigner.Id.snackbar_title);
        var descriptionView =  _platformSnackbar.View?.FindViewById<TextView>(ResourceDesigner.Id.snackbar_description);

        _accessibilityDelegate = new CustomAccessibilityDelegate("android.view.View");
        _noFocusDelegate = CustomAccessibilityDelegate.NoFocusDelegate();
        titleView?.SetAccessibilityDelegate(_accessibilityDelegate);
        descriptionView?.SetAccessibilityDelegate(_accessibilityDelegate);
        _platformSnackbar.View.SetAccessibilityDelegate(_noFocusDelegate);

        _handler = new Handler(Looper.MainLooper);
        // A hover-enter event on the title is posted after ReadingDelay ms (200 by default) so
        // that screen readers read it once the snackbar is on screen.
        _handler.PostDelayed(() => { titleView?.SendAccessibilityEvent(EventTypes.ViewHoverEnter); },ReadingDelay ?? 200);
    }

    protected override void PerformHidingAnimation(Action completion = null)
    {
        // The completion is handed to the base, and the detach then removes and disposes of the
        // platform view.
        base.PerformHidingAnimation(completion);

        DetachOverlayFromParent();
    }

    #endregion

    #region Private Methods

    private static void SetPositioning(
        SnackbarPositioning positioning,
        Google.Android.Material.Snackbar.Snackbar.SnackbarLayout view
    )
    {
        if (view.LayoutParameters is FrameLayout.LayoutParams layoutParams)
        {
            // Any positioning other than Top puts the snackbar at the bottom.
            layoutParams.Gravity = positioning == SnackbarPositioning.Top
                ? GravityFlags.Top
                : GravityFlags.Bottom;

            // Margins of 16 dp left and right, 60 dp top and 20 dp bottom are converted to pixels.
            // When the layout params are not FrameLayout params, the default placement is kept.
            layoutParams.SetMargins(
                16.ToDensityIndependentPixel(),
                60.ToDensityIndependentPixel(),
                16.ToDensityIndependentPixel(),
                20.ToDensityIndependentPixel()
            );

            view.SetLayoutParams(layoutParams);
        }
    }

    private void SetColorIndicator(global::Android.Views.View view)
    {
        var indicatorView = view?.FindViewById<global::Android.Views.View>(ResourceDesigner.Id.snackbar_color_indicator);

        // The indicator colour comes from the snackbar type through TypeToUIColor.
        indicatorView?.SetBackgroundColor(
            ((ISnackbar)this).TypeToUIColor(Type)
                .ToPlatform()
        );
    }

    private void SetTitle(global::Android.Views.View view)
    {
        var titleView = view?.FindViewById<TextView>(ResourceDesigner.Id.snackbar_title);
        
        if (titleView == null)
        {
            return;
        }

        titleView.Typeface = Typeface.CreateFromAsset(global::Android.App.Application.Context.Assets, "Montserrat-Bold.ttf");

        titleView.SetTextColor(
            DarkThemeProvider.IsDarkModeEnabled ? global::Android.Graphics.Color.White :  ColorsConstants.PrimaryTextColor.ToPlatform()
        );

        titleView.Text = Title;

        if (HasWrappedText)
        {
            titleView.SetSingleLine(false);
        }
    }

    private void SetDescription(global::Android.Views.View view)
    {
        var descriptionView = view?.FindViewById<TextView>(ResourceDesigner.Id.snackbar_description);
        
        if (descriptionView == null)
        {
            return;
        }
        
        // The description view is made visible only here, when HasDescription is true.
        descriptionView.Visibility = ViewStates.Visible;
        descriptionView.Typeface = Typeface.CreateFromAsset(global::Android.App.Application.Context.Assets, "Montserrat-Regular.ttf");

        descriptionView.SetTextColor(
            DarkThemeProvider.IsDarkModeEnabled ? global::Android.Graphics.Color.White :  ColorsConstants.PrimaryTextColor.ToPlatform()
        );
        
        descriptionView.Text = Description;
    }

    private void SetFooter(global::Android.Views.View view)
    {
        // Looks up the footer view, which starts hidden, and styles it like the title in bold.
        var descriptionView = view?.FindViewById<TextView>(ResourceDesigner.Id.snackbar_footer);

        if (descriptionView == null)
        {
            return;
        }

        descriptionView.Visibility = ViewStates.Visible;
        descriptionView.Typeface = Typeface.CreateFromAsset(global::Android.App.Application.Context.Assets, "Montserrat-Bold.ttf");

        descriptionView.SetTextColor(
            DarkThemeProvider.IsDarkModeEnabled ? global::Android.Graphics.Color.White :  ColorsConstants.PrimaryTextColor.ToPlatform()
        );
        
        descriptionView.Text = Footer;
    }

    private void SetIcon(global::Android.Views.View view)
    {
        var iconView = view?.FindViewById<ImageView>(ResourceDesigner.Id.snackbar_icon);

        if (iconView == null)
        {
            return;
        }

        iconView.Visibility = ViewStates.Visible;

        // A non-blank IconResourceName is preferred over the type's default icon name. The lookup
        // yields null when there is no current activity or resources, and the icon is then left
        // unchanged.
        var resId = Microsoft.Maui.ApplicationModel.Platform.CurrentActivity?
            .Resources
            ?.GetIdentifier(
                !string.IsNullOrWhiteSpace(IconResourceName)
                    ? IconResourceName
                    : ((ISnackbar)this).TypeToIconName(Type),
                "drawable",
                Microsoft.Maui.ApplicationModel.Platform.CurrentActivity.PackageName
            );

        if (resId != null)
        {
            iconView.SetImageResource(resId.Value);
        }
    }

    private void SetCloseButton(global::Android.Views.View view)
    {
        var closeButton = view?.FindViewById<ImageButton>(ResourceDesigner.Id.snackbar_button_close);

        if (closeButton is null)
        {
            return;
        }

        closeButton.Visibility = ViewStates.Visible;
        closeButton.ContentDescription = LocalizationResourceManager.Instance["Accessiblity_Snackbar_Description"].ToString();
        // The close button runs the same hiding path as CloseSnackbar.
        closeButton.Click += (_, _)  => PerformHidingAnimation();
        closeButton?.SetColorFilter(ColorsConstants.PrimaryTextColor.ToPlatform());
        
        var resId = Microsoft.Maui.ApplicationModel.Platform.CurrentActivity?
            .Resources
            ?.GetIdentifier(
                DarkThemeProvider.IsDarkModeEnabled ? "close_icon_dark" : "close_icon",
                "drawable",
                Microsoft.Maui.ApplicationModel.Platform.CurrentActivity.PackageName
            );

        if (resId != null)
        {
            closeButton.SetImageResource(resId.Value);
        }
    }

    private void SetActionButton(global::Android.Views.View view)
    {
        var actionButton =
            view?.FindViewById<global::Android.Widget.Button>(ResourceDesigner.Id.snackbar_button_action);

        if (actionButton == null) return;

        actionButton.Visibility = ViewStates.Visible;

        actionButton.SetBackgroundColor(global::Android.Graphics.Color.Transparent);

        actionButton.SetTextColor(
            DarkThemeProvider.IsDarkModeEnabled ? global::Android.Graphics.Color.White :  ColorsConstants.FocusColor.ToPlatform()
        );

        actionButton.Typeface = Typeface.CreateFromAsset(global::Android.App.Application.Context.Assets, "Montserrat-Regular.ttf");

        // The caller's action runs first, with the button as sender, and the snackbar is then
        // hidden.
        actionButton.Click += (sender, args) =>
            {
                ActionButtonAction?.Invoke(sender, args);
                PerformHidingAnimation();
            };
        
        actionButton.Text = ActionButtonTitle;
    }

    #endregion

    #region IDisposable implementation

    public void Dispose()
    {
        // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// The _disposed flag makes repeat calls do nothing. With disposing false, the Java-backed
    /// objects are not touched.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (_disposed)
        {
            return;
        }

        if (disposing)
        {
            _handler?.Dispose();
            _accessibilityDelegate?.Dispose();
            _noFocusDelegate?.Dispose();
            _snackbarCallback?.Dispose();
            _platformSnackbar?.Dispose();
        }

        _disposed = true;
    }

    #endregion
}
