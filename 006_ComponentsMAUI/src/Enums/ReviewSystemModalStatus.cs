/*
 * Outcome of a review modal: shown, denied or unknown.
 */
namespace Components.MAUI.Enums;

public enum ReviewSystemModalStatus
{
    Shown, Denied, Unknown
}
