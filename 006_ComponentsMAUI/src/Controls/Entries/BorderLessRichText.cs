/*
 * Provides an editor derived from FixedEditor whose constructor appends a mapping to the shared
 * EditorHandler mapper. The mapping makes the Android view's background transparent and sets its
 * input to multiline text without suggestions. The editor also exposes a Completed event that is
 * raised through OnCompleted.
 */
using System;
using Android.Text;
using Android.Views;
using Components.MAUI.Accessibility;
using Components.MAUI.Interfaces;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Platform;

using Microsoft.Maui.Handlers;

namespace Components.MAUI.Controls.Entries;
public class BorderLessRichText : FixedEditor, INativeLayoutBehaviour
{
    public BorderLessRichText() => SetNativeLayout();

    /// <summary>
    /// Declares its own Completed event, separate from Editor's, and raises it only through
    /// OnCompleted.
    /// </summary>
    public event EventHandler Completed;
    public void SetNativeLayout()
    {
        // The mapper is shared by every editor, so the type check below leaves other editors
        // unchanged.
        EditorHandler.Mapper.AppendToMapping("BorderLessRichText", (handler, view) =>
        {
            if (view is not BorderLessRichText)
                return;

            // Alpha 0 gives a fully transparent background, so no editor box is drawn.
            handler.PlatformView.SetBackgroundColor(Color.FromRgba(255, 255, 255, 0).ToPlatform());
            handler.PlatformView.SetRawInputType(InputTypes.ClassText | InputTypes.TextFlagMultiLine | InputTypes.TextFlagNoSuggestions);
        });

    }

    /// <summary>
    /// Nothing in this class calls it, so Completed fires only when outside code calls OnCompleted.
    /// </summary>
    public void OnCompleted()
    {
        Completed?.Invoke(this, EventArgs.Empty);
    }

    private void OnEditorPropertyChanged(IEditorHandler handler, IEditor view)
    {
    }
    protected override void OnHandlerChanged()
    {
        base.OnHandlerChanged();
    }
}
