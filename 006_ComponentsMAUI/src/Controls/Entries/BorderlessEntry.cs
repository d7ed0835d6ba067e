/*
 * Builds an Entry whose constructor appends a mapping to the shared EntryHandler mapper. The
 * mapping strips the Android edit text's underline paint flag, its drawn background and its tint,
 * and leaves a white background.
 */
using AndroidX.AppCompat.Widget;

using Components.MAUI.Interfaces;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;

namespace Components.MAUI.Controls.Entries;

public class BorderlessEntry : Entry, INativeLayoutBehaviour
{
    public BorderlessEntry() => SetNativeLayout();
    public void SetNativeLayout()
    {
        EntryHandler.Mapper.AppendToMapping("BorderlessEntry", (handler, view) =>
        {
            // The mapper is shared by every Entry, so any other entry type is returned unchanged.
            if (view is not BorderlessEntry)
                return;

            AppCompatEditText editText = handler.PlatformView;
            editText.PaintFlags &= ~Android.Graphics.PaintFlags.UnderlineText;
            handler.PlatformView.Background = null;
            handler.PlatformView.SetBackgroundColor(Android.Graphics.Color.White);
            // A transparent tint keeps the system tint from coloring the white background.
            handler.PlatformView.BackgroundTintList = Android.Content.Res.ColorStateList.ValueOf(Colors.Transparent.ToPlatform());
        });
    }
}
