namespace veldeRen.Domain.Enums;

/// <summary>
/// Language keys of the localized texts stored by the old app versions.
/// </summary>
public enum Languages
{
    BE,
    CS,
    DE,
    EN,
    LT,
    PL,
    RU,
    SK,
    UK
}
