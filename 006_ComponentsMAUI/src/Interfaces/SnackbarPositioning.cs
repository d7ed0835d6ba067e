namespace Components.MAUI.Interfaces;

/// <summary>
/// Represents the position where a Snackbar is displayed.
/// </summary>
public enum SnackbarPositioning
{
    /// <summary>
    /// Bottom is 0, so an unset position means Bottom.
    /// </summary>
    Bottom,
    Top,
}
