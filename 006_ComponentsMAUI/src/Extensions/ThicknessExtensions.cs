/*
 * Adds a value to every side of a Thickness, e.g. 2 turns (1,0,1,0) into (3,2,3,2).
 */
using Microsoft.Maui;

namespace Components.MAUI.Extensions;

public static class ThicknessExtensions
{
    public static Thickness ModifyAll(this Thickness thickness, double value) => new(thickness.Left + value, thickness.Top + value, thickness.Right + value, thickness.Bottom + value);
}
