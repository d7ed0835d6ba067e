/*
 * Checks a PIN or password against values stored in settings, counting failed attempts and locking
 * each method for a fixed number of minutes once the limit is reached. Every PIN, password or
 * status call first reloads both counters and lock times from settings and re-checks them against
 * the date-time service. Input is then verified by the hash service when a salt is configured, or
 * by a constant-time comparison otherwise. The two result objects are written back to settings
 * after each change, so settings carry the state between calls and instances. A successful
 * biometric check clears the PIN lock.
 */
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using veldeRen.Application.Constants;
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Domain.Enums;
using veldeRen.Domain.Models.Security;

namespace veldeRen.Infrastructure.Services;

public class AuthenticationService(
    ISettings settings,
    IBiometricsService biometricsService,
    IDateTimeService dateTimeService,
    IHashService hashService) : IAuthenticationService
{
    private readonly ISettings _settings = settings;
    private readonly IBiometricsService _biometricsService = biometricsService;
    private readonly IDateTimeService _dateTimeService = dateTimeService;
    private readonly IHashService _hashService = hashService;

    private readonly AuthenticationResult _passwordAuthenticationResult = new();
    /// <summary>
    /// Not readonly because UnlockPinAuthentication swaps in a fresh instance; its counter and lock
    /// time are overwritten from settings at the start of each PIN, password or status call anyway.
    /// </summary>
    private AuthenticationResult _pinAuthenticationResult = new();

    public AuthenticationResult AuthenticateWithPin(string pinValue)
    {
        RefreshAuthenticationResultWithSettingsValues();

        // An unexpired lock has already set the status to Locked in the refresh, so it is returned
        // without checking the PIN or counting an attempt.
        if (_pinAuthenticationResult.LockDateTime is not null)
            return _pinAuthenticationResult;

        // With a salt present the stored Pin is verified as a SHA-512 hash; otherwise it is
        // compared as plain text.
        if (!string.IsNullOrWhiteSpace(_settings.PinSalt))
            _pinAuthenticationResult.AuthenticationStatus = _hashService.VerifyHash(pinValue, HashType.Sha512, _settings.Pin) 
                ? AuthenticationStatus.Authenticated
                : AuthenticationStatus.NotAuthenticated;
        else
            _pinAuthenticationResult.AuthenticationStatus = FixedTimeEquals(pinValue, _settings.Pin)
                ? AuthenticationStatus.Authenticated
                : AuthenticationStatus.NotAuthenticated;

        // Turns the raw match result into counter and lock updates and persists them.
        return GetAuthenticationResult(_pinAuthenticationResult);
    }

    public AuthenticationResult AuthenticateWithPassword(string passwordValue)
    {
        RefreshAuthenticationResultWithSettingsValues();

        if (_passwordAuthenticationResult.LockDateTime is not null)
            return _passwordAuthenticationResult;

        if (!string.IsNullOrWhiteSpace(_settings.PasswordSalt))
            _passwordAuthenticationResult.AuthenticationStatus = _hashService.VerifyHash(passwordValue, HashType.Sha512, _settings.Password)
                ? AuthenticationStatus.Authenticated
                : AuthenticationStatus.NotAuthenticated;
        else
            _passwordAuthenticationResult.AuthenticationStatus = FixedTimeEquals(passwordValue, _settings.Password)
                ? AuthenticationStatus.Authenticated
                : AuthenticationStatus.NotAuthenticated;

        return GetAuthenticationResult(_passwordAuthenticationResult);
    }

    public async Task<AuthenticationStatus> AuthenticateWithBiometricsAsync()
    {
        // A failed biometric check returns NotAuthenticated without touching any counter or lock.
        if (await _biometricsService.AuthenticateAsync() is false)
            return AuthenticationStatus.NotAuthenticated;

        // Only the PIN state is reset here; the password counter and lock are written back
        // unchanged.
        _pinAuthenticationResult.ErrorsCounter = 0;
        _pinAuthenticationResult.LockDateTime = null;
        UpdateAuthenticationSettings();

        return AuthenticationStatus.Authenticated;
    }

    /// <summary>
    /// The returned object is live state: its status stays whatever the last attempt set, unless an
    /// active lock forces Locked.
    /// </summary>
    public AuthenticationResult GetCurrentAuthenticationStatus(bool isPasswordAuthentication = false)
    {
        RefreshAuthenticationResultWithSettingsValues();
        return isPasswordAuthentication ? _passwordAuthenticationResult : _pinAuthenticationResult;
    }

    public void UnlockPinAuthentication()
    {
        // The new instance also resets the status to its default, and the cleared counter and lock
        // are persisted.
        _pinAuthenticationResult = new AuthenticationResult();
        UnlockAuthentication(_pinAuthenticationResult);
    }

    private void UpdateAuthenticationSettings()
    {
        _settings.PinAuthenticationErrorsCounter = _pinAuthenticationResult.ErrorsCounter;
        _settings.PinAuthenticationLockDateTime = _pinAuthenticationResult.LockDateTime;

        _settings.PasswordAuthenticationErrorsCounter = _passwordAuthenticationResult.ErrorsCounter;
        _settings.PasswordAuthenticationLockDateTime = _passwordAuthenticationResult.LockDateTime;
    }

    /// <summary>
    /// Must run before any decision, since settings hold the state persisted by earlier calls and
    /// other instances.
    /// </summary>
    private void RefreshAuthenticationResultWithSettingsValues()
    {
        _pinAuthenticationResult.LockDateTime = _settings.PinAuthenticationLockDateTime;
        _pinAuthenticationResult.ErrorsCounter = _settings.PinAuthenticationErrorsCounter;

        _passwordAuthenticationResult.LockDateTime = _settings.PasswordAuthenticationLockDateTime;
        _passwordAuthenticationResult.ErrorsCounter = _settings.PasswordAuthenticationErrorsCounter;

        CheckLockedStatus(_pinAuthenticationResult);
        CheckLockedStatus(_passwordAuthenticationResult);
    }

    private AuthenticationResult GetAuthenticationResult(AuthenticationResult authenticationResult)
    {
        if (authenticationResult.AuthenticationStatus == AuthenticationStatus.Authenticated)
            UnlockAuthentication(authenticationResult);
        else
        {
            authenticationResult.ErrorsCounter += 1;

            // Exact equality with the limit. For example, if the limit were 3, the third
            // consecutive failure locks. The counter then restarts at 0, so three more failures
            // are needed after the lock expires.
            if (authenticationResult.ErrorsCounter is ConfigurationConstants.AuthenticationMaxAttempts)
            {
                authenticationResult.AuthenticationStatus = AuthenticationStatus.Locked;
                authenticationResult.ErrorsCounter = 0;
                authenticationResult.LockDateTime = DateTime.Now.AddMinutes(ConfigurationConstants.AuthenticationLockMinutes);
            }
            else
                authenticationResult.AuthenticationStatus = AuthenticationStatus.NotAuthenticated;
        }

        UpdateAuthenticationSettings();
        return authenticationResult;
    }

    private void UnlockAuthentication(AuthenticationResult authenticationResult)
    {
        authenticationResult.ErrorsCounter = 0;
        authenticationResult.LockDateTime = null;

        UpdateAuthenticationSettings();
    }

    /// <summary>
    /// If either side is null, the result is true only when both are null. Otherwise the UTF-16
    /// bytes are compared, and strings of different length are unequal.
    /// </summary>
    private static bool FixedTimeEquals(string value, string expected)
    {
        if (value is null || expected is null)
            return value == expected;

        return CryptographicOperations.FixedTimeEquals(
            MemoryMarshal.AsBytes(value.AsSpan()),
            MemoryMarshal.AsBytes(expected.AsSpan()));
    }

    /// <summary>
    /// A null LockDateTime compares as false and stays null. An expired lock is cleared, but the
    /// status is not reset here.
    /// </summary>
    private void CheckLockedStatus(AuthenticationResult authenticationResult)
    {
        if (authenticationResult.LockDateTime > _dateTimeService.Now)
            authenticationResult.AuthenticationStatus = AuthenticationStatus.Locked;
        else
            authenticationResult.LockDateTime = null;
    }
}
