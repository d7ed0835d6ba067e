namespace Components.MAUI.Enums.SideContextMenuView;

/// <summary>
/// Represents the current scroll state in the <see cref="Components.MAUI.Controls.Templates.SideContextMenuBase"/> view.
/// </summary>
public enum ScrollState
{
    /// <summary>
    /// Closed is 0, so an unset state reads as closed.
    /// </summary>
    Closed,
    Opened,
    Moving,
}
