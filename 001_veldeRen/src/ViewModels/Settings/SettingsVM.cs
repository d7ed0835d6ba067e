using veldeRen.Application.Contracts.Contexts;
using veldeRen.Classes.Base;
using veldeRen.Customs;
using veldeRen.Domain.Enums.Common;
using veldeRen.Navigation.Interfaces;
using veldeRen.Popups.Interfaces;
using veldeRen.Popups.Logout;
using Prism.Navigation;

namespace veldeRen.ViewModels.Settings;

/// <summary>
/// Settings menu: opens the settings pages, the language choice in the settings flow, and the
/// logout confirmation while the application is secured.
/// </summary>
public class SettingsVM : VeldeRenBindableBase
{
    private readonly IUserContext _userContext;

    private bool _isLogoutVisible;
    public bool IsLogoutVisible
    {
        get => _isLogoutVisible;
        set => SetProperty(ref _isLogoutVisible, value);
    }

    public ApplicationCommand GoToSecurityOptionsCommand { get; }
    public ApplicationCommand GoToThemeSetCommand { get; }
    public ApplicationCommand GoToFloatingWindowOptionsCommand { get; }
    public ApplicationCommand GoToSupportVeldeRenCommand { get; }
    public ApplicationCommand GoToSupportSentCommand { get; }
    public ApplicationCommand GoToAboutCommand { get; }
    public ApplicationCommand GoToAppInfoCommand { get; }
    public ApplicationCommand ChangeLanguageCommand { get; }
    public ApplicationCommand LogoutCommand { get; }

    public SettingsVM(IETollNavigationService navigationService,
        IETollPopupNavigationService popupNavigation,
        IPopupCreator<LogoutConfirmationPopup> logoutConfirmationPopupCreator,
        IUserContext userContext)
    {
        _userContext = userContext;

        GoToSecurityOptionsCommand = new ApplicationCommand(async () => await navigationService.NavigateAsync("SecurityOptions"));
        GoToThemeSetCommand = new ApplicationCommand(async () => await navigationService.NavigateAsync("ThemeSet"));
        GoToFloatingWindowOptionsCommand = new ApplicationCommand(async () => await navigationService.NavigateAsync("FloatingWindowOptions"));
        GoToSupportVeldeRenCommand = new ApplicationCommand(async () => await navigationService.NavigateAsync("SupportVeldeRen"));
        GoToSupportSentCommand = new ApplicationCommand(async () => await navigationService.NavigateAsync("SupportSent"));
        GoToAboutCommand = new ApplicationCommand(async () => await navigationService.NavigateAsync("About"));
        // In the START flow the tour goes back at its end instead of leading on to the regulations.
        GoToAppInfoCommand = new ApplicationCommand(async () =>
            await navigationService.NavigateAsync("AppInfo", applicationFlow: ApplicationFlow.START));
        // The language page shows its back button only in the Settings flow.
        ChangeLanguageCommand = new ApplicationCommand(async () =>
            await navigationService.NavigateAsync("LanguageChoice", applicationFlow: ApplicationFlow.Settings));
        LogoutCommand = new ApplicationCommand(async () =>
            await popupNavigation.PushAsync(logoutConfirmationPopupCreator.Create()));
    }

    public override void OnNavigatedTo(INavigationParameters parameters)
    {
        // Security may have been switched off on the security page in the meantime.
        IsLogoutVisible = !_userContext.IsAuthenticationDisabled;
        base.OnNavigatedTo(parameters);
    }
}
