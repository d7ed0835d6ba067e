/*
 * Gives a MAUI button on Android a visible focus state. When the native MaterialButton gains
 * focus, the button's border turns the focus color, its background becomes dimmed white and its
 * border widens. When focus leaves, the border color, width and background captured at connect
 * time are put back. ConnectHandler records those three values before it subscribes the focus
 * handler, so the record exists before any focus event reads it. The handler writes to the MAUI
 * Button properties rather than to the native view, so the usual property mapping carries each
 * change to the platform.
 */
using System.Diagnostics.CodeAnalysis;
using Android.Runtime;
using Android.Views;
using Components.MAUI.Constants;
using Google.Android.Material.Button;
using Microsoft.Maui.Graphics;
using Button = Microsoft.Maui.Controls.Button;
using View = Android.Views.View;

namespace Components.MAUI.Handlers;

public class AccessibilityButtonHandler : Microsoft.Maui.Handlers.ButtonHandler
{
    /// <summary>
    /// Captured once in ConnectHandler and restored on every blur, so any border or background set
    /// on the button after connecting is replaced by the connect-time value the next time focus
    /// leaves.
    /// </summary>
    private Color _storedBorderColor;
    private Color _storedBackgroundColor;
    private double _storedBorderWidth;

    protected override void ConnectHandler([NotNull] MaterialButton platformView)
    {
        base.ConnectHandler(platformView);

        // Only a MAUI Button is handled; with any other virtual view nothing is stored and no
        // focus handler is attached.
        if (VirtualView is not Button button)
        {
            return;
        }

        _storedBorderColor = button.BorderColor;
        _storedBorderWidth = button.BorderWidth;
        _storedBackgroundColor = button.BackgroundColor;
        platformView.FocusChange += PlatformViewOnFocusChange();
    }

    protected override void DisconnectHandler([NotNull] MaterialButton platformView)
    {
        platformView.FocusChange -= PlatformViewOnFocusChange();
        base.DisconnectHandler(platformView);
    }

    /// <summary>
    /// Each call builds a new delegate, and the lambda reads VirtualView when the event fires
    /// rather than capturing the button.
    /// </summary>
    private EventHandler<View.FocusChangeEventArgs> PlatformViewOnFocusChange() => (_, args) =>
                                                                         {
                                                                             if (VirtualView is not Button button)
                                                                             {
                                                                                 return;
                                                                             }

                                                                             if (args.HasFocus)
                                                                             {
                                                                                 button.BorderColor = ColorsConstants.FocusColor;
                                                                                 button.BackgroundColor = ColorsConstants.DimmedWhiteColor;

                                                                                 // -1 here stands for no explicit border width, so a
                                                                                 // fixed width of 2 is used. Otherwise the focused
                                                                                 // border is one wider than the stored width: a
                                                                                 // stored 3 gives 4. The test reads the current
                                                                                 // width, but the sum uses the stored one.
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
                                                                                 button.BorderColor = _storedBorderColor;
                                                                                 button.BorderWidth = _storedBorderWidth;
                                                                                 button.BackgroundColor = _storedBackgroundColor;
                                                                             }
                                                                         };
}
