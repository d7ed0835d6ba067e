using Components.MAUI.Settings;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace Components.MAUI.Extensions;

/// <summary>
/// Class represents extension methods for <see cref="Label"/>.
/// </summary>
public static class LabelExtensions
{
    /// <summary>
    /// Formats the specified label's text as a badge,
    /// displaying a numeric value up to a maximum of (9+) or standing as number between 0 to 9.
    /// </summary>
    /// <param name="label">The label instance to be formatted.</param>
    /// <param name="text">The original text value, typically representing a numeric value.</param>
    public static void FormatAsBadgeText(this Label label, string text)
    {
        if (label == null)
        {
            return;
        }
        
        // For example, "12" gives "9+", "3" gives "3", and "-1" stays "-1". Null or non-numeric
        // text clears the label.
        if (Int32.TryParse(text, out int result))
            label.Text = result > 9 ? "9+" : result.ToString(Settings.Settings.Culture);
        else
            label.Text = String.Empty;
    }
}
