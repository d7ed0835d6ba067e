/*
 * Adds a focus outline to AccessibleContentView instances on Android. For views whose Role is
 * Default, ConnectHandler keeps the native view's current background and subscribes a focus
 * handler. On focus that handler swaps in an outlined drawable, and on blur it puts the kept
 * background back. For every AccessibleContentView, Android's default focus highlight is turned
 * off, so views with any other role get no highlight at all from this handler.
 */
using System.Diagnostics.CodeAnalysis;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Views;
using Components.MAUI.Accessibility;
using Components.MAUI.Constants;
using Components.MAUI.Controls.Containers;
using Components.MAUI.Platforms.Android.Extensions;
using Microsoft.Maui.Platform;
using View = Android.Views.View;

namespace Components.MAUI.Handlers;

public class AccessibilityContentViewHandler : Microsoft.Maui.Handlers.ContentViewHandler
{
    private Drawable _storedBackground;

    protected override void ConnectHandler([NotNull] ContentViewGroup platformView)
    {
        base.ConnectHandler(platformView);

        // Any other virtual view returns before the highlight flag is changed, so it keeps
        // Android's default focus highlight.
        if (VirtualView is not AccessibleContentView viewView)
        {
            return;
        }

        if (viewView.Role == Role.Default)
        {
            // Stored before subscribing, so the blur branch always has the original background to
            // restore.
            _storedBackground = platformView.Background;
            platformView.FocusChange += FocusChangeMethod(platformView);
        }

        platformView.DefaultFocusHighlightEnabled = false;
    }

    /// <summary>
    /// The returned lambda captures platformView, so it always writes the background of that exact
    /// native view.
    /// </summary>
    private EventHandler<View.FocusChangeEventArgs> FocusChangeMethod(ContentViewGroup platformView) => (_, args) =>
                                                                                               {
                                                                                                   if (args.HasFocus)
                                                                                                   {
                                                                                                       // The StateListDrawable has only a focused entry.
                                                                                                       // The outline draws while the view is in the focused
                                                                                                       // state; in any other state nothing matches and
                                                                                                       // nothing draws. No fill color is set, so the
                                                                                                       // original background is not shown while focused.
                                                                                                       var state = new StateListDrawable();
                                                                                                       var shape = new GradientDrawable();
                                                                                                       // The stroke width is 3 passed through
                                                                                                       // ToDensityIndependentPixel, while the corner radius
                                                                                                       // of 5 goes straight to SetCornerRadius, which takes
                                                                                                       // pixels.
                                                                                                       shape.SetStroke(3.ToDensityIndependentPixel(), ColorStateList.ValueOf(ColorsConstants.FocusColor.ToPlatform()));
                                                                                                       shape.SetCornerRadius(5);

                                                                                                       state.AddState(new[] { Android.Resource.Attribute.StateFocused }, shape);

                                                                                                       platformView.Background = state;
                                                                                                   }
                                                                                                   else
                                                                                                   {
                                                                                                       platformView.Background = _storedBackground;
                                                                                                   }
                                                                                               };

    protected override void DisconnectHandler([NotNull] ContentViewGroup platformView)
    {
        platformView.FocusChange -= FocusChangeMethod(platformView);
        base.DisconnectHandler(platformView);
    }
}
