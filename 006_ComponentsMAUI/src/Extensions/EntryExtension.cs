using Components.MAUI.Platforms.Android.Extensions;

namespace Components.MAUI.Extensions;

/// <summary>
/// Class represents Entry extensions.
/// </summary>
public static class EntryExtension
{
    /// <summary>
    /// Unfocus element.
    /// </summary>
    /// <param name="entry">Entry to forcibly removing focus.</param>
    public static void ForceUnfocus(this Entry entry)
    {
        // Only an Android EditText is handled; a null entry or handler, or any other platform
        // view, does nothing.
        if (entry?.Handler?.PlatformView is Android.Widget.EditText editText)
        {
            editText.Unfocus(entry.Handler?.MauiContext?.Context);
        }
    }
}
