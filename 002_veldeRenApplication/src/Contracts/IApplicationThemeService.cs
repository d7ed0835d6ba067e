/*
 * Sets the theme and reports both the current and the requested theme option.
 */
using veldeRen.Domain.Enums;

namespace veldeRen.Application.Contracts;

public interface IApplicationThemeService
{
    void SetTheme(ThemeOption themeOption);
    ThemeOption GetCurrentTheme();
    ThemeOption GetRequestedTheme();
}
