namespace Components.MAUI.Interfaces;

/// <summary>
/// Represents a view that can set its native layout.
/// </summary>
public interface INativeLayoutBehaviour
{
    /// <summary>
    /// Sets the native layout.
    /// </summary>
    void SetNativeLayout();
}
