/*
 * Sets what Android accessibility services report for a MAUI element. The role becomes an Android
 * class name, and this custom delegate is put on the element's native view.
 */
namespace Components.MAUI.Platforms.Android.Services
{
    using global::Components.MAUI.Accessibility;
    using global::Components.MAUI.Others;
    using global::Components.MAUI.Services.Interfaces;
    using AView = global::Android.Views.View;

    /// <summary>Tells Android's accessibility services what an element is: a button, an image, or nothing to read.</summary>
    public class AccessibilityService : IAccessibilityService
    {
        public void SetControlType(VisualElement element, Role controlRole, bool ignoreSemanticSet = false, bool forceFocusable = false)
        {
            // Does nothing when the element is null or has no native Android view yet, for example
            // before its handler is created.
            if (element?.Handler?.PlatformView is not AView view)
                return;

            var className = controlRole switch
            {
                Role.Button => "android.widget.Button",
                Role.Image => "android.widget.ImageView",
                _ => null,
            };
            // With ignoreSemanticSet, the MAUI semantic description is not passed on, so the
            // view's own description is kept.
            var description = ignoreSemanticSet ? null : SemanticProperties.GetDescription(element);
            // The view is reported as focusable for any role other than None, or whenever
            // forceFocusable is set.
            view.SetAccessibilityDelegate(new CustomAccessibilityDelegate(className, controlRole != Role.None || forceFocusable, description));
            if (forceFocusable)
                view.Focusable = true;
        }
    }
}
