/*
 * Checks the user's password, then continues with the step the current application flow selects:
 * SetPassword for a password change, PIN removal for safeguard removal, or SetPin otherwise. The
 * same flow also picks the page title. Changes to Password and to AuthenticationLocked both
 * recompute PasswordEnterEnabled, which gates the submit command. ShowLock turns a result from the
 * user context into the lock flag and message. The lock state is read only in Initialize and after
 * a failed attempt.
 */
using Components.MAUI.Localization;
using veldeRen.Application.Contracts.Contexts;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Classes.Base;
using veldeRen.Customs;
using veldeRen.Domain.Enums;
using veldeRen.Domain.Enums.Common;
using veldeRen.Domain.Models.Security;
using veldeRen.Navigation.Interfaces;
using Prism.Navigation;

namespace veldeRen.ViewModels.Security.PinReset
{
    /// <summary>
    /// Asks for the password before a PIN reset, a PIN or password change, or removing the
    /// safeguards; the current application flow says which one follows.
    /// </summary>
    public class ProvidePasswordVM : VeldeRenBindableBase
    {
        private readonly IETollNavigationService _navigationService;
        private readonly ICurrentApplicationFlowService _currentApplicationFlowService;
        private readonly IUserContext _userContext;

        private string _password;
        public string Password
        {
            get => _password;
            set
            {
                SetProperty(ref _password, value);
                // Any edit clears the error of the previous attempt.
                AuthenticationError = false;
                // Runs after SetProperty, so the enabled check sees the new text. Empty or null
                // text disables submit.
                UpdatePasswordEnterEnabled();
            }
        }

        private bool _passwordEnterEnabled;
        public bool PasswordEnterEnabled
        {
            get => _passwordEnterEnabled;
            set => SetProperty(ref _passwordEnterEnabled, value);
        }

        private bool _authenticationError;
        public bool AuthenticationError
        {
            get => _authenticationError;
            set => SetProperty(ref _authenticationError, value);
        }

        private bool _authenticationLocked;
        public bool AuthenticationLocked
        {
            get => _authenticationLocked;
            set
            {
                SetProperty(ref _authenticationLocked, value);
                // A lock disables submit even when text has been entered.
                UpdatePasswordEnterEnabled();
            }
        }

        private string _errorText;
        public string ErrorText
        {
            get => _errorText;
            set => SetProperty(ref _errorText, value);
        }

        private string _title;
        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        private string _description;
        public string Description
        {
            get => _description;
            set => SetProperty(ref _description, value);
        }

        public ApplicationCommand ProvidePasswordCommand { get; }

        public ProvidePasswordVM(IETollNavigationService navigationService,
            ICurrentApplicationFlowService currentApplicationFlowService,
            IUserContext userContext)
        {
            _navigationService = navigationService;
            _currentApplicationFlowService = currentApplicationFlowService;
            _userContext = userContext;

            ProvidePasswordCommand = new ApplicationCommand(ProvidePasswordAsync);
        }

        public override void Initialize(INavigationParameters parameters)
        {
            // Any flow other than the three named, PinReset for example, gets the reset-PIN title.
            Title = LocalizationResourceManager.Instance[_currentApplicationFlowService.Get() switch
            {
                ApplicationFlow.PinChange => "ChangePin",
                ApplicationFlow.PasswordChange => "ChangePassword",
                ApplicationFlow.SafeguardRemoval => "DisableSecurity",
                _ => "ResetPin"
            }].ToString();
            Description = LocalizationResourceManager.Instance["ProvidePasswordToContinue"].ToString();

            // Asks for the password status, so a password lock left from earlier attempts shows as
            // soon as the page opens.
            ShowLock(_userContext.GetAuthenticationStatus(isPasswordAuthentication: true));
            base.Initialize(parameters);
        }

        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            // Clears the text on leaving. Through the setter this also clears the error and
            // disables submit until new text is typed.
            Password = string.Empty;
            base.OnNavigatedFrom(parameters);
        }

        private async Task ProvidePasswordAsync()
        {
            // Blocks submit while locked or empty, the same rule PasswordEnterEnabled exposes to
            // the view.
            if (!PasswordEnterEnabled)
            {
                return;
            }

            // Unlike the PIN pad, the text stays after a failed attempt so it can be corrected;
            // the error clears with the next edit.
            var result = _userContext.AuthenticateWithPassword(Password);

            if (result.AuthenticationStatus != AuthenticationStatus.Authenticated)
            {
                // A failure that triggers the lock shows the lock message instead of the
                // wrong-password one.
                ShowLock(result);
                if (!AuthenticationLocked)
                {
                    ErrorText = LocalizationResourceManager.Instance["IncorrectPassword"].ToString();
                    AuthenticationError = true;
                }
                return;
            }

            // The flow is read again at submit time, so the next step follows the flow that is
            // current then.
            switch (_currentApplicationFlowService.Get())
            {
                case ApplicationFlow.PasswordChange:
                    await _navigationService.NavigateAsync("SetPassword");
                    break;
                case ApplicationFlow.SafeguardRemoval:
                    // Without a PIN the app asks for no sign-in; the security page turns biometrics
                    // off when it sees that.
                    _userContext.RemovePin();
                    // Goes back to SecurityOptions instead of opening a new page on top.
                    await _navigationService.GoBackToAsync("SecurityOptions", null, true);
                    break;
                default:
                    // PIN reset and PIN change both continue with a new PIN.
                    await _navigationService.NavigateAsync("SetPin");
                    break;
            }
        }

        private void ShowLock(AuthenticationResult result)
        {
            // The service clears the lock time once it has passed but leaves the status Locked.
            AuthenticationLocked = result.AuthenticationStatus == AuthenticationStatus.Locked && result.LockDateTime is not null;
            // When not locked, AuthenticationError is left alone, so a wrong-password error stays
            // until the next edit.
            if (AuthenticationLocked)
            {
                ErrorText = string.Format(LocalizationResourceManager.Instance["AuthenticationLockedUntil"].ToString(),
                    result.LockDateTime?.ToString("HH:mm"));
                AuthenticationError = true;
            }
        }

        private void UpdatePasswordEnterEnabled()
        {
            // Unlocked with "abc" gives true. Locked with "abc", or unlocked with an empty
            // password, gives false.
            PasswordEnterEnabled = !AuthenticationLocked && !string.IsNullOrEmpty(Password);
        }
    }
}
