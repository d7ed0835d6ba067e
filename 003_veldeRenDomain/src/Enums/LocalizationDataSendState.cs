namespace veldeRen.Domain.Enums;

/// <summary>
/// Ok is zero and the default; Unknown is 3, not zero.
/// </summary>
public enum LocalizationDataSendState
{
    Ok,
    Warning,
    Error,
    Unknown,
    /// <summary>Both send queues are empty: everything is sent.</summary>
    Finished,

    // Names the floating window uses (same values).
    Active = Ok,
    Interrupted = Warning,
    Inactive = Error
}
