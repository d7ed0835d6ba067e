/*
 * Picker handler that runs the same two underline and ellipsize extension calls on the platform
 * picker as the action-sheet handler, and takes focus away from the picker shortly after its text
 * changes.
 */
using Android.Text;
using Android.Widget;
using Microsoft.Maui.Platform;

namespace Components.MAUI.Handlers;

public class NoUnderlinePickerHandler : FixedPickerHandler
{
    protected override MauiPicker CreatePlatformView()
    {
        var picker = base.CreatePlatformView();
        Platforms.Android.Extensions.MauiPickerExtensions.ApplyTransparentUnderline(picker);
        Platforms.Android.Extensions.MauiPickerExtensions.ApplyEllipsizeEnd(picker);

        return picker;
    }

    protected override void ConnectHandler(MauiPicker platformView)
    {
        // Subscribed before the base connection and removed in DisconnectHandler, so each connect
        // is paired with one removal.
        platformView.TextChanged += OnTextChanged;
        base.ConnectHandler(platformView);
    }

    protected override void DisconnectHandler(MauiPicker platformView)
    {
        platformView.TextChanged -= OnTextChanged;
        base.DisconnectHandler(platformView);
    }

    private void OnTextChanged(object? sender, EventArgs _)
    {
        if (VirtualView.IsFocused)
        {
            // Waits 200 ms off the UI thread, then calls Unfocus on the main thread because it
            // touches the view; text changes while the picker is unfocused do nothing.
            Task.Run(async () =>
            {
                await Task.Delay(200);
                MainThread.BeginInvokeOnMainThread(() => VirtualView.Unfocus());
            });
        }
    }
}
