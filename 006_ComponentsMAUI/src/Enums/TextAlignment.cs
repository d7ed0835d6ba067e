/*
 * Project-level alignment enum, separate from the Microsoft.Maui.TextAlignment used by the button
 * behavior.
 */
namespace Components.MAUI.Enums;

public enum TextAlignment
{
    Center,
    Start,
    End,
}
