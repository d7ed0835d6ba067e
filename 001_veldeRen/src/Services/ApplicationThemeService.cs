using System.Diagnostics.CodeAnalysis;
using veldeRen.Application.Contracts;
using veldeRen.Domain.Enums;

namespace veldeRen.Services;

/// <summary>
/// Maps the app's theme option onto MAUI's user-app theme.
/// </summary>
[ExcludeFromCodeCoverage]
public class ApplicationThemeService : IApplicationThemeService
{
    public void SetTheme(ThemeOption themeOption)
    {
        if (Microsoft.Maui.Controls.Application.Current is not { } application)
        {
            return;
        }

        application.UserAppTheme = themeOption switch
        {
            ThemeOption.Light => AppTheme.Light,
            ThemeOption.Dark => AppTheme.Dark,
            _ => AppTheme.Unspecified
        };
    }

    /// <summary>
    /// The option chosen in the app; System when none was chosen.
    /// </summary>
    public ThemeOption GetCurrentTheme() => ToThemeOption(Microsoft.Maui.Controls.Application.Current?.UserAppTheme ?? AppTheme.Unspecified);

    /// <summary>
    /// The theme actually shown (the system's when the app follows it).
    /// </summary>
    public ThemeOption GetRequestedTheme() => ToThemeOption(Microsoft.Maui.Controls.Application.Current?.RequestedTheme ?? AppTheme.Unspecified);

    private static ThemeOption ToThemeOption(AppTheme appTheme) => appTheme switch
    {
        AppTheme.Light => ThemeOption.Light,
        AppTheme.Dark => ThemeOption.Dark,
        _ => ThemeOption.System
    };
}
