/*
 * Accessible element whose semantics are set with the button role.
 */
using Components.MAUI.Accessibility.Base;

namespace Components.MAUI.Accessibility;

public class ButtonElement : AccessibleElement
{
    public ButtonElement() : base(Role.Button)
    {
    }
}
