/*
 * Maps MAUI text alignment to Android's: Start and End to the text-relative TextStart and TextEnd,
 * Center to Center, and any other value throws NotImplementedException.
 */
using MauiTextAlignment = Microsoft.Maui.TextAlignment;
using AndroidTextAlignment = Android.Views.TextAlignment;

namespace Components.MAUI.Extensions;

public static class TextAlignmentExtensions
{
    public static AndroidTextAlignment ToPlatform(this MauiTextAlignment textAlignment) => textAlignment switch
    {
        MauiTextAlignment.End => AndroidTextAlignment.TextEnd,
        MauiTextAlignment.Start => AndroidTextAlignment.TextStart,
        MauiTextAlignment.Center => AndroidTextAlignment.Center,
        _ => throw new NotImplementedException()
    };
}
