using Android.Views.Accessibility;
using AView = Android.Views.View;

namespace Components.MAUI.Others;

/// <summary>
/// Accessibility delegate that reports the view as the given Android class, focusable or not, with the given
/// description read out instead of the view's own.
/// </summary>
public class CustomAccessibilityDelegate : AView.AccessibilityDelegate
{
    private readonly string? _className;
    private readonly bool _isFocusable;
    private readonly string? _description;

    public CustomAccessibilityDelegate(string? className, bool isFocusable = true, string? description = null)
    {
        _className = className;
        _isFocusable = isFocusable;
        _description = description;
    }

    /// <summary>A delegate that keeps accessibility focus off the view.</summary>
    public static CustomAccessibilityDelegate NoFocusDelegate() => new(null, false);

    public override void OnInitializeAccessibilityNodeInfo(AView? host, AccessibilityNodeInfo? info)
    {
        base.OnInitializeAccessibilityNodeInfo(host, info);
        if (info is null)
            return;
        if (_className != null)
            info.ClassName = _className;
        info.Focusable = _isFocusable;
        if (_description != null)
            info.ContentDescription = _description;
    }
}
