namespace Components.MAUI.Enums.SideContextMenuView;

/// <summary>
/// Defines the direction scrolling.
/// </summary>
public enum ScrollDirection
{
    /// <summary>
    /// Close is 0, so default(ScrollDirection) means closing.
    /// </summary>
    Close,
    Open,
}
