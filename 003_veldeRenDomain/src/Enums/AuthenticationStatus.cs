/*
 * Three authentication states, where Locked is separate from NotAuthenticated.
 */
namespace veldeRen.Domain.Enums;

public enum AuthenticationStatus
{
    NotAuthenticated,

    Authenticated,

    Locked
}
