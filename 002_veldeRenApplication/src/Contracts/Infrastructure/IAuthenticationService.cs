/*
 * Declares PIN, password and biometric authentication, reading the current authentication status,
 * and unlocking PIN authentication. The authentication members have the same signatures as their
 * IUserContext counterparts.
 */
using System.Threading.Tasks;
using veldeRen.Domain.Enums;
using veldeRen.Domain.Models.Security;

namespace veldeRen.Application.Contracts.Infrastructure;

public interface IAuthenticationService
{
    AuthenticationResult AuthenticateWithPin(string pinValue);

    AuthenticationResult AuthenticateWithPassword(string passwordValue);

    Task<AuthenticationStatus> AuthenticateWithBiometricsAsync();

    AuthenticationResult GetCurrentAuthenticationStatus(bool isPasswordAuthentication = false);

    void UnlockPinAuthentication();
}
