/*
 * Accessible element that passes Role.None to the service, unlike Default, which skips the
 * service.
 */
using Components.MAUI.Accessibility.Base;

namespace Components.MAUI.Accessibility;

public class NoSemanticElement : AccessibleElement
{
    public NoSemanticElement() : base(Role.None)
    {
    }
}
