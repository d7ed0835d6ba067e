/*
 * Reads the tint colour from the first IconTintColorBehavior attached to an image, and falls back
 * to the shared gray constant when the image has none.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using CommunityToolkit.Maui.Behaviors;
using Components.MAUI.Constants;

namespace Components.MAUI.Helpers;

public static class ColorsHelper
{
    public static Color GetSvgTintColor([NotNull] Image img)
    {
        Behavior behavior = img.Behaviors
            .FirstOrDefault(x => x is IconTintColorBehavior);
        return behavior == null
            ? ColorsConstants.GrayColor
            : (behavior as IconTintColorBehavior).TintColor;
    }
}
