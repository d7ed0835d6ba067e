/*
 * Declares an ImageButton subclass that adds no members of its own.
 */
namespace Components.MAUI.Controls;
public class AccessibilityImageButton : Microsoft.Maui.Controls.ImageButton
{
}
