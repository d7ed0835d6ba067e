/*
 * Gives a MAUI ImageButton on Android a visible focus state on its ShapeableImageView. On focus
 * the border switches to the focus color, the background becomes dimmed white and the border
 * widens. On blur, the border color, width and background recorded when the handler connected are
 * restored. The values are recorded before the focus handler is subscribed, so they are in place
 * for the first event. All changes go through the MAUI ImageButton properties, and the normal
 * mapping carries them to the native view.
 */
using System.Diagnostics.CodeAnalysis;
using Android.Runtime;
using Android.Views;
using Components.MAUI.Constants;
using Google.Android.Material.ImageView;
using Microsoft.Maui.Graphics;
using ImageButton = Microsoft.Maui.Controls.ImageButton;
using View = Android.Views.View;

namespace Components.MAUI.Handlers;

public class AccessibilityImageButtonHandler : Microsoft.Maui.Handlers.ImageButtonHandler
{
    /// <summary>
    /// Snapshot taken once at connect. Any later change to these properties on the control is
    /// overwritten with this snapshot on the next loss of focus.
    /// </summary>
    private Color _storedBorderColor;
    private Color _storedBackgroundColor;
    private double _storedBorderWidth;

    protected override void ConnectHandler([NotNull] ShapeableImageView platformView)
    {
        base.ConnectHandler(platformView);

        // A virtual view that is not an ImageButton gets no snapshot and no focus handler.
        if (VirtualView is not ImageButton button)
        {
            return;
        }

        _storedBorderColor = button.BorderColor;
        _storedBorderWidth = button.BorderWidth;
        _storedBackgroundColor = button.BackgroundColor;
        platformView.FocusChange += PlatformViewOnFocusChange();
    }

    protected override void DisconnectHandler([NotNull] ShapeableImageView platformView)
    {
        platformView.FocusChange -= PlatformViewOnFocusChange();
        base.DisconnectHandler(platformView);
    }

    /// <summary>
    /// A fresh delegate comes back on every call. VirtualView is looked up when the event fires,
    /// not when the delegate is built.
    /// </summary>
    private EventHandler<View.FocusChangeEventArgs> PlatformViewOnFocusChange() => (sender, args) =>
                                                                         {
                                                                             if (VirtualView is not ImageButton button)
                                                                             {
                                                                                 return;
                                                                             }

                                                                             if (args.HasFocus)
                                                                             {
                                                                                 button.BorderColor = ColorsConstants.FocusColor;
                                                                                 button.BackgroundColor = ColorsConstants.DimmedWhiteColor;

                                                                                 // A width of -1 is treated as unset and replaced by
                                                                                 // a fixed 2. Any other current width becomes the
                                                                                 // stored width plus one, so a stored 2 gives 3.
                                                                                 if (button.BorderWidth == -1)
                                                                                 {
                                                                                     button.BorderWidth = 2;
                                                                                 }
                                                                                 else
                                                                                 {
                                                                                     button.BorderWidth = _storedBorderWidth + 1;
                                                                                 }
                                                                             }
                                                                             else
                                                                             {
                                                                                 // Restores the connect-time snapshot, undoing all
                                                                                 // three focus changes.
                                                                                 button.BorderColor = _storedBorderColor;
                                                                                 button.BorderWidth = _storedBorderWidth;
                                                                                 button.BackgroundColor = _storedBackgroundColor;
                                                                             }
                                                                         };
}
