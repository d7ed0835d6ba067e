namespace veldeRen.Domain.Enums;

/// <summary>
/// Implicit values 0 to 2; Network is zero and the default.
/// </summary>
public enum ErrorType
{
    Network,

    Server,

    Other,

    // Names the app's screens use: the offline page, the general error (same values).
    GreyError = Network,
    GENERAL_ERROR = Other,

    // Error pages of their own.
    Information,
    RetryExecution,
    ProceduresAndVerifications,
    RootedDevice
};
