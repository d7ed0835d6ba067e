using Components.MAUI.Accessibility;
using Components.MAUI.Helpers;

namespace Components.MAUI.Extensions;

/// <summary>Extension forms of <see cref="SemanticHelper"/>'s methods.</summary>
public static class SemanticExtensions
{
    public static void SetDescription(this VisualElement control, string description, Role controlRole) =>
        SemanticHelper.SetDescription(control, description, controlRole);

    public static void SetDescription(this VisualElement element, string labelText, bool isRequired) =>
        SemanticHelper.SetDescription(element, labelText, isRequired);

    /// <summary>Sets the hint; it is also read out at once only when <paramref name="announce"/> is true.</summary>
    public static void SetSemanticHintAndAnnounce(this VisualElement control, string hint, bool announce)
    {
        if (announce)
            SemanticHelper.SetSemanticHintAndAnnounce(control, hint);
        else
            SemanticHelper.SetSemanticHint(control, hint);
    }
}
