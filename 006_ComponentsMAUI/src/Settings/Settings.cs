using System.Globalization;

namespace Components.MAUI.Settings;

/// <summary>
/// Library-wide settings: set by <see cref="AppHostBuilderExtension.UseComponentsMaui"/> and read by the
/// controls, converters and styles (XAML reads them through x:Static).
/// </summary>
public static class Settings
{
    public static bool DarkModeEnabled { get; set; }

    public static bool UseShadowInShadowFrame { get; set; } = true;

    public static int DefaultBorderRadius { get; set; } = 4;

    /// <summary>Culture for case folding and formatting in the controls.</summary>
    public static CultureInfo Culture { get; set; } = CultureInfo.CurrentCulture;

    /// <summary>Comparison used when the controls search or replace text.</summary>
    public static StringComparison StringComparisonType { get; set; } = StringComparison.CurrentCultureIgnoreCase;
}
