/*
 * The two ways to authenticate: Biometrics is 0 and Pin is 1.
 */
namespace veldeRen.Domain.Enums;

public enum AuthenticationType
{
    Biometrics,

    Pin
}
