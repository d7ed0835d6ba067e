/*
 * Declares assigning a Role to a VisualElement, with two optional flags, both off by default, for
 * ignoring the semantic set and forcing focusability.
 */
using Components.MAUI.Accessibility;


namespace Components.MAUI.Services.Interfaces;

public interface IAccessibilityService
{
    void SetControlType(VisualElement element, Role controlRole, bool ignoreSemanticSet = false, bool forceFocusable = false);
}
