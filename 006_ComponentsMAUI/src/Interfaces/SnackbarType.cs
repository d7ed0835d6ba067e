namespace Components.MAUI.Interfaces;

/// <summary>
/// Represents the type of a Snackbar.
/// </summary>
public enum SnackbarType
{
    /// <summary>
    /// Positive is 0 and also the ShowSnackbar default type.
    /// </summary>
    Positive,
    Warning,
    Info,
    Error,
}
