/*
 * Shows a full-screen loading dialog with a message and a spinning icon. The back key cannot close
 * it. Android calls OnCreate, OnCreateDialog, OnCreateView, OnViewCreated and OnStart in turn: the
 * theme is set first, the view is filled and the rotation started once it exists, and the window
 * is sized and its animation chosen on start. Dismiss closes the dialog at once when the activity
 * is resumed, or defers the close to the next resume through a self-removing lifecycle observer.
 * Dispose releases the animation and any such observer.
 */
using System.Diagnostics.CodeAnalysis;
using Android.Animation;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

using View = Android.Views.View;

using Application = Android.App.Application;

namespace Components.MAUI.Handlers.Fragments;

/// <inheritdoc />
/// <summary>
///     Fragment is used as a loading indicator.
/// </summary>
public class LoadingIndicatorFragment : DialogFragment
{
    /// <summary>
    /// Message and animation flag are fixed at construction and read during the lifecycle
    /// callbacks.
    /// </summary>
    private readonly string _message;
    private readonly bool _animate;
    /// <summary>
    /// Created in SetupView and kept so Dispose can release it.
    /// </summary>
    private RotateAnimation? _rotationAnimation;
    /// <summary>
    /// Set only when a dismissal has to wait for the activity to resume.
    /// </summary>
    private ILifecycleObserver? _lifecycleObserver;

    /// <inheritdoc />
    /// <summary>
    ///     Constructor.
    /// </summary>
    /// <param name="message">Message to display.</param>
    /// <param name="animate">Should the fragment be animated.</param>
    public LoadingIndicatorFragment(string message, bool animate = true)
    {
        _message = message;
        _animate = animate;
    }

    /// <inheritdoc />
    public override void OnCreate(Bundle? savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
        SetStyle(StyleNormal, Resource.Style.FullScreenDialog);
    }

    /// <inheritdoc />
    public override View? OnCreateView([NotNull] LayoutInflater inflater, ViewGroup? container, Bundle? savedInstanceState)
    {
        base.OnCreateView(inflater, container, savedInstanceState);
        return inflater.Inflate(Resource.Layout.layout_loading_indicator, container, false);
    }

    /// <inheritdoc />
    public override void OnViewCreated(View view, Bundle? savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);
        // SetupView finds its children through the View property, so it runs only after the view
        // has been created.
        SetupView();
    }

    /// <inheritdoc />
    public override void OnStart()
    {
        base.OnStart();
        
        // The dialog window exists by OnStart, so it can be stretched to match the parent in both
        // directions here.
        Dialog?.Window?.SetLayout(ConstraintLayout.LayoutParams.MatchParent,
            ConstraintLayout.LayoutParams.MatchParent);
        
        SetAnimation(_animate);
    }

    /// <summary>
    /// Dismisses the fragment, either immediately if it is at least in the Resumed state,
    /// or after the activity is resumed.
    /// </summary>
    /// <param name="withAnimate">State, whether the disposition should be animated.</param>
    public void Dismiss(bool withAnimate = true)
    {
        // Any exception during dismissal is caught and ignored, so callers never receive one.
        try
        {
            ILifecycleOwner? activity = Activity;
        
            // With no attached activity there is nothing to dismiss from, and the call returns
            // quietly.
            if (activity == null)
            {
                return;
            }

            if (activity.Lifecycle.CurrentState.IsAtLeast(Lifecycle.State.Resumed))
            {
                // DismissAllowingStateLoss does not throw if the activity's state has already been
                // saved.
                DismissAllowingStateLoss();
            }
            else
            {
                // When the activity is not yet resumed, dismissal waits for its next resume event
                // and then runs on the UI thread.
                _lifecycleObserver = new ResumeObserver(() =>
                {
                    Activity!.RunOnUiThread(DismissAllowingStateLoss);
                });
                
                activity.Lifecycle.AddObserver(_lifecycleObserver);
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// The dialog is a NoBackDialog with the full-screen theme; Activity is expected to be attached
    /// when this is called.
    /// </summary>
    public override Dialog? OnCreateDialog(Bundle? savedInstanceState) =>
        new NoBackDialog((Context)Activity!, Resource.Style.FullScreenDialog);


    private void SetAnimation(bool withAnimate)
    {
        // Chooses between the animated and non-animated full-screen window animation styles.
        Dialog?.Window?.SetWindowAnimations(withAnimate
            ? Resource.Style.FullScreenDialog_AnimationStyle
            : Resource.Style.FullScreenDialog_NoAnimationStyle);
    }

    private void SetupView()
    {
        TextView? textView = View?.FindViewById<TextView>(Resource.Id.indicator_text_view);
        // Without the text view, setup stops here and neither the icon nor the rotation is set up.
        if (textView is null) return;
        
        textView.Typeface = Typeface.CreateFromAsset(Application.Context.Assets, "Montserrat-Regular.ttf");
        textView.Text = _message;
        
        ImageView? imageView = View?.FindViewById<ImageView>(Resource.Id.indicator_image_view);
        if (imageView is null)
            return;
        
        // The spinner drawable is found by resource name at runtime; with no current activity the
        // image keeps its layout default.
        int? iconResId = Platform.CurrentActivity?.Resources?.GetIdentifier("activity_indicator","drawable", Platform.CurrentActivity.PackageName);

        if (iconResId != null) 
            imageView.SetImageResource(iconResId.Value);

        // Rotates 0 to 360 degrees around the image centre (0.5 of its own width and height), 900
        // ms per turn, repeating int.MaxValue times with a linear interpolator so the speed stays
        // constant.
        _rotationAnimation =
            new RotateAnimation(0f, 360f, Dimension.RelativeToSelf, 0.5f, Dimension.RelativeToSelf, 0.5f)
            {
                Duration = 900,
                RepeatCount = int.MaxValue,
                Interpolator = new LinearInterpolator()
            };
        
        
        imageView.StartAnimation(_rotationAnimation);
    }

    /// <summary>
    /// Fields are nulled after disposal, so a second Dispose call does not release them again.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        _rotationAnimation?.Dispose();
        _rotationAnimation = null;
        
        _lifecycleObserver?.Dispose();
        _lifecycleObserver = null;
        
        base.Dispose(disposing);
    }
}

/// <summary>
/// A component dialog whose back press does nothing, so the loading indicator cannot be closed with
/// the back key.
/// </summary>
internal sealed class NoBackDialog : AndroidX.Activity.ComponentDialog
{
    public NoBackDialog([JetBrains.Annotations.NotNull] Context context) : base(context)
    {
    }

    public NoBackDialog([JetBrains.Annotations.NotNull] Context context, int themeResId) : base(context, themeResId)
    {
    }

    public override void OnBackPressed()
    {
        // do nothing
    }
}

/// <summary>
/// Lifecycle observer that runs the given action on the first resume event and then unregisters
/// itself, so the action runs once.
/// </summary>
internal sealed class ResumeObserver(Action onResume) : Java.Lang.Object, ILifecycleEventObserver
{
    public void OnStateChanged(ILifecycleOwner source, Lifecycle.Event e)
    {
        // All events other than resume are ignored and leave the observer registered.
        if (e != Lifecycle.Event.OnResume)
        {
            return;
        }

        onResume();
        
        // Removal happens after the action has run.
        source.Lifecycle.RemoveObserver(this);
    }
}
