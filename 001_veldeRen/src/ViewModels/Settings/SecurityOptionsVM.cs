/*
 * Backs the security settings screen: it shows whether the app is protected and whether biometric
 * sign-in is available and on, and it offers navigation to the password, PIN and safeguard-removal
 * flows. The displayed state comes from the user context and settings through UpdateSettings.
 * UpdateSettings runs on initialization and again on each navigation to the page, so returning
 * from those flows refreshes it. Turning biometrics on goes through the user context and, when the
 * app has no protection yet, continues into PIN setup.
 */
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Contexts;
using veldeRen.Classes.Base;
using veldeRen.Customs;
using veldeRen.Domain.Enums.Common;
using veldeRen.Navigation.Interfaces;
using Components.MAUI.Localization;
using Components.MAUI.Services.Interfaces;
using Prism.Navigation;

namespace veldeRen.ViewModels.Settings;

public class SecurityOptionsVM : VeldeRenBindableBase
{
    private readonly IETollNavigationService _navigationService;
    private readonly IUserContext _userContext;
    private readonly ISettings _settings;
    private readonly IBiometricsService _biometricsService;
    private readonly ISnackbarService _snackbarService;

    public SecurityOptionsVM(IETollNavigationService navigationService, IUserContext userContext, ISettings settings, IBiometricsService biometricsService,
        ISnackbarService snackbarService)
    {
        _navigationService = navigationService;
        _userContext = userContext;
        _settings = settings;
        _biometricsService = biometricsService;
        _snackbarService = snackbarService;

        GoBackCommand = new ApplicationCommand(GoBack);
        ChangePinCommand = new ApplicationCommand(async () =>
        {
            // The change-PIN, change-password and remove-safeguards flows all start at
            // ProvidePassword and differ only by the ApplicationFlow value passed along.
            await navigationService.NavigateAsync("ProvidePassword", applicationFlow: ApplicationFlow.ChangeAppPin);
        });
        ChangePasswordCommand = new ApplicationCommand(async () =>
        {
            await navigationService.NavigateAsync("ProvidePassword", applicationFlow: ApplicationFlow.ChangePassword);
        });
        SetPinCommand = new ApplicationCommand(async () =>
        {
            await navigationService.NavigateAsync("SetPin", applicationFlow: ApplicationFlow.SetPin);
        });
        RemoveSafeguardsCommand = new ApplicationCommand(async () =>
        {
            await navigationService.NavigateAsync("ProvidePassword", applicationFlow: ApplicationFlow.RemoveSafeguards);
        });

        TryEnableBiometricsCommand = new ApplicationCommand(async () =>
        {
            // BiometricsEnabled already holds the requested state here; when it matches the stored
            // setting, there is nothing to change.
            if (_settings.IsBiometricAuthOn == BiometricsEnabled)
            {
                return;
            }

            // The context returns the state it ended up with, which may differ from the request,
            // and the property follows that result.
            var biometricsEnabled = await userContext.SetBiometricsAsync(BiometricsEnabled);

            BiometricsEnabled = biometricsEnabled;

            // Enabling biometrics while the app is unprotected continues into the PIN setup flow.
            if (BiometricsEnabled && !IsApplicationSecured)
            {
                await navigationService.NavigateAsync("SetPin", applicationFlow: ApplicationFlow.SetPin);
            }
        });
    }

    private bool _biometricsEnabled;
    public bool BiometricsEnabled
    {
        get { return _biometricsEnabled; }
        set { SetProperty(ref _biometricsEnabled, value); }
    }

    private bool _isApplicationSecured;
    public bool IsApplicationSecured
    {
        get { return _isApplicationSecured; }
        set { SetProperty(ref _isApplicationSecured, value); }
    }

    private bool _biometricsAvailable;
    public bool BiometricsAvailable
    {
        get { return _biometricsAvailable; }
        set { SetProperty(ref _biometricsAvailable, value); }
    }

    public ApplicationCommand GoBackCommand { get; }
    public ApplicationCommand ChangePinCommand { get; }
    public ApplicationCommand ChangePasswordCommand { get; }
    public ApplicationCommand SetPinCommand { get; }
    public ApplicationCommand RemoveSafeguardsCommand { get; }

    public ApplicationCommand TryEnableBiometricsCommand { get; }

    public override async Task InitializeAsync(INavigationParameters parameters)
    {
        // Availability is checked once, when the page is initialized, and not on later
        // navigations.
        BiometricsAvailable = await _biometricsService.BiometricsAvailableAsync();

        UpdateSettings();

        await base.InitializeAsync(parameters);
    }

    public override void OnNavigatedTo(INavigationParameters parameters)
    {
        UpdateSettings();

        // A snackbar appears only when PasswordChanged is present and false; a missing parameter
        // or a true value shows nothing.
        if (parameters != null && parameters.TryGetValue("PasswordChanged", out bool passwordChanged) && passwordChanged == false)
        {
            _snackbarService.ShowSnackbar(LocalizationResourceManager.Instance["PasswordWasNotChanged"].ToString());
        }

        base.OnNavigatedTo(parameters);
    }

    private void UpdateSettings()
    {
        IsApplicationSecured = !_userContext.IsAuthenticationDisabled;

        if (!IsApplicationSecured)
        {
            // With authentication disabled, biometrics are switched off in both the stored setting
            // and the property; the chained assignment writes the setting first.
            BiometricsEnabled = _settings.IsBiometricAuthOn = false;
        }
        else
        {
            BiometricsEnabled = _settings.IsBiometricAuthOn;
        }
    }

    private async Task GoBack()
    {
        await _navigationService.GoBackAsync();
    }
}
