namespace Components.MAUI.Enums.Common;

/// <summary>
/// Represents different screen size categories based on screen width.
/// </summary>
public enum ScreenSize
{
    /// <summary>
    /// Starts at 1, so the sizes run 1 to 7 in ascending order and default(ScreenSize) is no named
    /// member.
    /// </summary>
    ExtraSmall = 1,
    Small,
    Medium,
    ExtraMedium,
    Large,
    ExtraLarge,
    SuperLarge,

    /// <summary>
    /// NotSet is pinned to 10, apart from the sized members, so it stays outside the 1 to 7 range.
    /// </summary>
    NotSet = 10,
}
