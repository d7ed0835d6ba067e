namespace veldeRen.Domain.Enums;

/// <summary>
/// Implicit values 0 to 2; Network is zero and the default.
/// </summary>
public enum ErrorType
{
    Network,

    Server,

    Other
};
