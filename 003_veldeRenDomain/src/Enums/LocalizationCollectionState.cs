namespace veldeRen.Domain.Enums;

/// <summary>
/// Ok is zero, so an unset state reads as Ok.
/// </summary>
public enum LocalizationCollectionState
{
    Ok,

    Warning,

    Error,

    // Names the floating window uses (same values; its Error case is cased on its own).
    On = Ok,
    Off = Warning,
}
