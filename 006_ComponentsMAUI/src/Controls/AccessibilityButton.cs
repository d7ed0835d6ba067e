/*
 * Declares a Button subclass that adds no members of its own.
 */
namespace Components.MAUI.Controls;
public class AccessibilityButton : Microsoft.Maui.Controls.Button
{
}
