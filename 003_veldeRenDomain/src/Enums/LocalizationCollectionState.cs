/*
 * Location collection state in three grades: Ok, Warning and Error.
 */
namespace veldeRen.Domain.Enums;

public enum LocalizationCollectionState
{
    Ok,

    Warning,

    Error,
}
