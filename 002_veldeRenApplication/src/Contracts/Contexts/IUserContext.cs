/*
 * Declares the per-user contract. It covers the authentication type and selected language, and
 * setting or removing a PIN, password and biometrics. It also covers the matching authentication
 * calls, status lookup, billing accounts and logout.
 */
using System.Threading.Tasks;
using System.Threading;
using veldeRen.Application.Models;
using veldeRen.Domain.Enums;
using veldeRen.Domain.Models.Common;
using veldeRen.Domain.Models.Security;

namespace veldeRen.Application.Contracts.Contexts;

public interface IUserContext
{
    bool IsAuthenticationDisabled { get; }

    AuthenticationType AuthenticationType { get; set; }

    Language SelectedLanguage { get; set; }

    /// <summary>
    /// unlockPin is optional and defaults to true.
    /// </summary>
    void SetPin(string pinValue, bool unlockPin = true);

    void RemovePin();

    void SetPassword(string passwordValue);

    AuthenticationResult AuthenticateWithPin(string pinValue);

    AuthenticationResult AuthenticateWithPassword(string passwordValue);

    Task<AuthenticationStatus> AuthenticateWithBiometricsAsync();

    /// <summary>
    /// isPasswordAuthentication defaults to false. Callers pass true to ask about the password
    /// variant.
    /// </summary>
    AuthenticationResult GetAuthenticationStatus(bool isPasswordAuthentication = false);

    Task<bool> SetBiometricsAsync(bool enableBiometrics = true);

    /// <summary>
    /// Returns the application-level BillingAccountsDto, while
    /// IBackendCommunicationHelper.GetBillingAccounts returns the backend BillingAccountsResult.
    /// </summary>
    Task<BillingAccountsDto> GetBillingAccounts(CancellationToken cancellationToken);

    void Logout();
}
