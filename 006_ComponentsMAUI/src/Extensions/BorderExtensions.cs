using System.Diagnostics.CodeAnalysis;
using Components.MAUI.Enums.Common;
using Components.MAUI.Providers;
using Components.MAUI.Settings;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace Components.MAUI.Extensions;

/// <summary>
///     Class defines border extension methods.
/// </summary>
public static class BorderExtensions
{
    /// <summary>
    ///     Set the control state. Adjust border appearance based on selected status.
    /// </summary>
    /// <param name="border">Self object.</param>
    /// <param name="padding">Parent padding.</param>
    /// <param name="state">State that indicates which style should be applied.</param>
    /// <exception cref="ArgumentOutOfRangeException">
    ///     Invalid <see cref="ControlState" /> value.
    /// </exception>
    public static void SetState([NotNull] this Border border, Thickness padding, ControlState state)
    {
        // This is the extra border width of the bold styles, e.g. 2 - 1 = 1. Focused and errored
        // states pass it negated to ModifyAll, while Normal passes 0. Both resources must be
        // stored as double or the cast throws.
        double reservedSpace = (double)StylesProvider.Get["BorderBoldThickness"] -
                               (double)StylesProvider.Get["BorderDefaultThickness"];

        switch (state)
        {
            case ControlState.Focused:
                // In dark mode, the dark-theme variant of each style name is used.
                border.Style = Settings.Settings.DarkModeEnabled
                    ? (Style)StylesProvider.Get["BorderDarkThemeLightThemeFocusedStyle"]
                    : (Style)StylesProvider.Get["BorderFocusedStyle"];
                border.Padding = padding.ModifyAll(-reservedSpace);
                break;
            case ControlState.Errored:
                border.Style = Settings.Settings.DarkModeEnabled
                    ? (Style)StylesProvider.Get["BorderDarkThemeLightThemeErroredStyle"]
                    : (Style)StylesProvider.Get["BorderErroredStyle"];
                border.Padding = padding.ModifyAll(-reservedSpace);
                break;
            case ControlState.Normal:
                border.Style = Settings.Settings.DarkModeEnabled
                    ? (Style)StylesProvider.Get["BorderDarkThemeLightThemeStyle"]
                    : (Style)StylesProvider.Get["BorderStyleBase"];
                border.Padding = padding.ModifyAll(0);
                break;
            default:
                // Any value outside the three handled states throws.
                throw new ArgumentOutOfRangeException(nameof(state), state, null);
        }
    }
}
