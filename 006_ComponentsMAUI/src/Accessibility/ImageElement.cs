/*
 * Accessible element whose semantics are set with the image role.
 */
using Components.MAUI.Accessibility.Base;

namespace Components.MAUI.Accessibility;

public class ImageElement : AccessibleElement
{
    public ImageElement() : base(Role.Image)
    {
    }
}
