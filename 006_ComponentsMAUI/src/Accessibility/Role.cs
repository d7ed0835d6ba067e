/*
 * Roles for AccessibleElement; Default makes it skip setting semantics entirely.
 */
namespace Components.MAUI.Accessibility;

public enum Role
{
    None,
    Default,
    Button,
    Image
}
