/*
 * Fronts user security and settings. PIN and password are stored in settings as salted SHA-512
 * hashes, biometric login is a settings flag that is switched on only after an availability check
 * and a successful scan, and authentication calls are passed to the authentication service. The
 * status from PIN or biometric login is kept in UserAuthenticationStatus until Logout resets it,
 * while password results are returned without being recorded. It also builds the user's billing
 * accounts, grouped as prepaid and postpaid, from a fresh backend status.
 */
using AutoMapper;
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Contexts;
using veldeRen.Application.Contracts.Helpers;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.Models;
using veldeRen.Domain.Enums;
using veldeRen.Domain.Models.Backend.Status;
using veldeRen.Domain.Models.Common;
using veldeRen.Domain.Models.Security;

namespace veldeRen.Infrastructure.Contexts;

public class UserContext : ContextBase, IUserContext
{
    private readonly ILanguageService _languageService;
    private readonly ISettings _settings;
    private readonly IAuthenticationService _authenticationService;
    private readonly IBiometricsService _biometricsService;
    private readonly IHashService _hashService;
    private readonly IRandomStringGeneratorService _randomStringGeneratorService;
    private readonly IBackendCommunicationHelper _backendCommunicationHelper;
    private readonly IBiometricsPopupService _biometricsPopupService;

    public UserContext(
        ILanguageService languageService,
        ISettings settings,
        IAuthenticationService authenticationService,
        IBiometricsService biometricsService,
        IHashService hashService,
        IRandomStringGeneratorService randomStringGeneratorService,
        IBackendCommunicationHelper backendCommunicationHelper,
        IMapper mapper,
        IBiometricsPopupService biometricsPopupService)
    {
        _languageService = languageService;
        _settings = settings;
        _authenticationService = authenticationService;
        _biometricsService = biometricsService;
        _hashService = hashService;
        _randomStringGeneratorService = randomStringGeneratorService;
        _backendCommunicationHelper = backendCommunicationHelper;
        _biometricsPopupService = biometricsPopupService;
    }

    /// <summary>
    /// Written only by AuthenticateWithPin, AuthenticateWithBiometricsAsync and Logout.
    /// </summary>
    public AuthenticationStatus UserAuthenticationStatus { get; private set; }

    /// <summary>
    /// True as soon as either secret is missing: a PIN that is null or empty, or a password that is
    /// null, empty or whitespace. RemovePin therefore makes it true.
    /// </summary>
    public bool IsAuthenticationDisabled => string.IsNullOrEmpty(_settings.Pin) || string.IsNullOrWhiteSpace(_settings.Password);

    public AuthenticationType AuthenticationType
    {
        // The type comes from the single biometrics flag, so any value other than Biometrics
        // stored through the setter reads back as Pin.
        get => _settings.IsBiometricAuthOn ? AuthenticationType.Biometrics : AuthenticationType.Pin;

        set => _settings.IsBiometricAuthOn = value == AuthenticationType.Biometrics;
    }

    public Language SelectedLanguage
    {
        get => _languageService.SelectedLanguage;

        set => _languageService.SelectedLanguage = value;
    }

    public AuthenticationResult AuthenticateWithPin(string pinValue)
    {
        var status = _authenticationService.AuthenticateWithPin(pinValue);

        UserAuthenticationStatus = status.AuthenticationStatus;

        return status;
    }

    public AuthenticationResult AuthenticateWithPassword(string passwordValue)
    {
        return _authenticationService.AuthenticateWithPassword(passwordValue);
    }

    public async Task<AuthenticationStatus> AuthenticateWithBiometricsAsync()
    {
        UserAuthenticationStatus = await _authenticationService.AuthenticateWithBiometricsAsync();

        return UserAuthenticationStatus;
    }

    public AuthenticationResult GetAuthenticationStatus(bool isPasswordAuthentication = false) => _authenticationService.GetCurrentAuthenticationStatus(isPasswordAuthentication);

    public void SetPin(string pinValue, bool unlockPin = true)
    {
        // A fresh salt is made on every call and must be stored before hashing, because the hash
        // is computed with the stored salt. The same PIN therefore hashes differently each time.
        _settings.PinSalt = _randomStringGeneratorService.GetRandomString();
        _settings.Pin = _hashService.ComputeHash(pinValue, HashType.Sha512, _settings.PinSalt);

        if (unlockPin)
        {
            // With unlockPin false the new PIN is stored but UnlockPinAuthentication is not
            // called.
            _authenticationService.UnlockPinAuthentication();
        }
    }

    /// <summary>
    /// Only the hash is cleared; the PIN salt stays in settings until the next SetPin.
    /// </summary>
    public void RemovePin() => _settings.Pin = string.Empty;

    public void SetPassword(string passwordValue)
    {
        _settings.PasswordSalt = _randomStringGeneratorService.GetRandomString();
        _settings.Password = _hashService.ComputeHash(passwordValue, HashType.Sha512, _settings.PasswordSalt);
    }

    public async Task<bool> SetBiometricsAsync(bool enableBiometrics = true)
    {
        if (enableBiometrics)
        {
            // Enabling requires biometrics to be available and a successful scan. On either
            // failure the flag is forced off and false is returned, and only the blocked or
            // unconfigured case shows a popup.
            if (await _biometricsService.BiometricsBlockedOrNotConfiguredAsync())
            {
                await _biometricsPopupService.ShowBiometricsBlockedOrNotConfiguredAsync();

                _settings.IsBiometricAuthOn = false;
                return false;
            }

            bool biometricsStatus = await _biometricsService.AuthenticateAsync();

            if (!biometricsStatus)
            {
                _settings.IsBiometricAuthOn = false;
                return false;
            }
        }

        // Reached when enabling succeeded, or when disabling, which needs no checks. The return is
        // the stored flag, so disabling returns false.
        _settings.IsBiometricAuthOn = enableBiometrics;

        return _settings.IsBiometricAuthOn;
    }

    public async Task<BillingAccountsDto?> GetBillingAccounts(CancellationToken cancellationToken)
    {
        // Fetches the status with accounts updated; null means no status could be had, so no accounts
        // are returned.
        var status = await _backendCommunicationHelper.SetStatusAsync(
            cancellationToken,
            resetStatusJob: true,
            setRecentVehicle: true,
            ignoreErrors: false,
            updateAccounts: true);

        if (status is null)
        {
            return null;
        }

        // Each billing account appears once even if several vehicles share it, and vehicles
        // without an account are dropped. Example: vehicles A and B on account 7 and C with none
        // give the single account 7.
        var vehicleBillingAccounts = status.Vehicles
            .Where(x => x.BillingAccount != null)
            .Select(x => x.BillingAccount)
            .DistinctBy(x => x!.Id)
            .ToList();

        // A status whose vehicles carry no account also yields null, like a failed fetch.
        if (vehicleBillingAccounts.Count == 0)
        {
            return null;
        }

        var billingAccountDtos = vehicleBillingAccounts.Select(x =>
        {
            BillingAccountDto billingAccountDto = new()
            {
                AccountId = x!.Id,
                AccountName = x.Alias,
            };

            // Balance and recharge stay unset when the backend sends none; the balance timestamp
            // is read as milliseconds since the Unix epoch.
            if (x.BalanceInfo is not null)
            {
                billingAccountDto.Balance = new BillingAccountBalanceDto
                {
                    Value = x.BalanceInfo.Value,
                    IsInitialized = x.BalanceInfo.IsInitialized,
                    Priority = x.BalanceInfo.Priority,
                    UpdateAtTimestamp = DateTimeOffset.FromUnixTimeMilliseconds(x.BalanceInfo.UpdateAtTimestamp)
                };
            }

            if (x.Recharge is not null)
            {
                billingAccountDto.Recharge = new BillingAccountRechargeDto
                {
                    MinAmount = x.Recharge.MinAmount,
                    MaxAmount = x.Recharge.MaxAmount
                };

                if (x.Recharge.Hint is not null)
                {
                    billingAccountDto.Recharge.Hint = x.Recharge.Hint;
                }
            }

            // Type stays unset when the backend text matches no BillingAccountType name or value,
            // and such an account ends up in neither result list.
            if (Enum.TryParse(typeof(BillingAccountType), x.Type, out var parsedType))
            {
                billingAccountDto.Type = (BillingAccountType?)parsedType;
            }

            // Lists every vehicle on this account by matching ids, so in the example above account
            // 7 lists A and B.
            billingAccountDto.Vehicles = new List<BillingAccountVehicleDto>(status.Vehicles
                .Where(vehicle => vehicle.BillingAccount != null &&
                                  vehicle.BillingAccount.Id == billingAccountDto.AccountId)
                .Select(vehicle => new BillingAccountVehicleDto
                {
                    LicensePlateNumber = vehicle.LicensePlateNumber,
                    Brand = vehicle.Brand,
                    Model = vehicle.Model,
                    Category = vehicle.Category
                }));

            return billingAccountDto;
        }).ToList();

        // Only Prepaid and BalanceBased accounts are kept, and the BalanceBased ones are returned
        // as Postpaid.
        return new BillingAccountsDto
        {
            Prepaid = new List<BillingAccountDto>(billingAccountDtos.Where(x => x.Type is BillingAccountType.Prepaid)),
            Postpaid = new List<BillingAccountDto>(billingAccountDtos.Where(x => x.Type is BillingAccountType.BalanceBased)),
        };
    }

    /// <summary>
    /// Logout by clearing user authentication status
    /// </summary>
    public void Logout() => UserAuthenticationStatus = AuthenticationStatus.NotAuthenticated;
}
