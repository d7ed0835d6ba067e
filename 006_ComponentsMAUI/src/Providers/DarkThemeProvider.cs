namespace Components.MAUI.Providers;

/// <summary>Whether the app runs with the dark theme, as set in <see cref="Settings.Settings"/>.</summary>
public static class DarkThemeProvider
{
    public static bool IsDarkModeEnabled => Settings.Settings.DarkModeEnabled;
}
