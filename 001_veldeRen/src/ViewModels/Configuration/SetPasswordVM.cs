/*
 * Handles entering a password and confirming it in a second field. Each edit clears that field's
 * error and recomputes NextButtonEnabled, which is also the can-execute condition of
 * SetPasswordCommand. Leaving a field flags it when it has fewer than eight characters. Submitting
 * checks that both fields match and that the password contains a digit, stores it through the user
 * context, and then returns to SecurityOptions or runs backend initialization, depending on the
 * current application flow. While the page is shown, back presses go to GoBack, which asks for
 * confirmation once anything has been typed.
 */
using Components.MAUI.Helpers;
using Components.MAUI.Localization;
using Components.MAUI.Services.Interfaces;

using veldeRen.Application.Contracts.Contexts;
using veldeRen.Application.Contracts.Helpers;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.Extensions;
using veldeRen.Classes.Base;
using veldeRen.Customs;
using veldeRen.Domain.Enums.Common;
using veldeRen.Helpers;
using veldeRen.Navigation.Interfaces;
using veldeRen.Popups.Interfaces;
using veldeRen.Resources.Localization;
using veldeRen.Services.Interfaces;

using Microsoft.Maui.Devices;

using Prism.Navigation;

namespace veldeRen.ViewModels.Configuration
{
    public class SetPasswordVM : VeldeRenBindableBase
    {
        private readonly IETollNavigationService _navigationService;
        private readonly ICurrentApplicationFlowService _currentApplicationFlowService;
        private readonly IUserContext _userContext;
        private readonly ISnackbarService _snackbarService;
        private readonly IPageBehaviorService _pageBehaviorService;
        private readonly IETollPopupNavigationService _popupNavigation;
        private readonly IGenericPopupCreator _genericPopupCreator;
        private readonly IBackendInitializationHelper _backendInitializationHelper;

        private string _password;

        /// <summary>
        /// The backing fields for the four error properties are declared further down, next to
        /// PasswordChanged.
        /// </summary>
        public bool PasswordError
        {
            get => _passwordError;
            set => SetProperty(ref _passwordError, value);
        }

        public bool PasswordRetryError
        {
            get => _passwordRetryError;
            set => SetProperty(ref _passwordRetryError, value);
        }

        public string PasswordErrorText
        {
            get => _passwordErrorText;
            set => SetProperty(ref _passwordErrorText, value);
        }

        public string PasswordRetryErrorText
        {
            get => _passwordRetryErrorText;
            set => SetProperty(ref _passwordRetryErrorText, value);
        }

        public string Password
        {
            get => _password;
            // Editing clears only this field's error. It then recomputes NextButtonEnabled and
            // raises CanExecuteChanged, because SetPasswordCommand's can-execute reads
            // NextButtonEnabled.
            set
            {
                SetProperty(ref _password, value);
                PasswordError = false;
                PasswordErrorText = null;
                NextButtonEnabled = IsNextButtonEnabled();
                SetPasswordCommand.RaiseCanExecuteChanged();
            }
        }


        private string _passwordRetry;
        /// <summary>
        /// Mirrors Password for the confirmation field. The error it clears, PasswordRetryError,
        /// also carries the mismatch message from SetPassword.
        /// </summary>
        public string PasswordRetry
        {
            get => _passwordRetry;
            set
            {
                SetProperty(ref _passwordRetry, value);
                PasswordRetryError = false;
                PasswordRetryErrorText = null;
                NextButtonEnabled = IsNextButtonEnabled();
                SetPasswordCommand.RaiseCanExecuteChanged();
            }
        }

        private bool _nextButtonEnabled;
        public bool NextButtonEnabled
        {
            get => _nextButtonEnabled;
            set => SetProperty(ref _nextButtonEnabled, value);
        }

        private bool _passwordError;
        private bool _passwordRetryError;
        private string _passwordErrorText;
        private string _passwordRetryErrorText;
        /// <summary>
        /// Passed to SecurityOptions under its own name when the user abandons the change-password
        /// flow.
        /// </summary>
        public bool PasswordChanged { get; set; }

        public ApplicationCommand SetPasswordCommand { get; set; }
        public ApplicationCommand PasswordUnfocusedCommand { get; }
        public ApplicationCommand PasswordRetryUnfocusedCommand { get; }
        public ApplicationCommand VerifyPasswordCommand { get; set; }
        public ApplicationCommand GoBackCommand { get; }

        public SetPasswordVM(IETollNavigationService navigationService, 
            ICurrentApplicationFlowService currentApplicationFlowService, 
            IUserContext userContext,
            ISnackbarService snackbarService,
            IPageBehaviorService pageBehaviorService,
            IETollPopupNavigationService popupNavigation,
            IGenericPopupCreator genericPopupCreator,
            IBackendInitializationHelper backendInitializationHelper) : base()
        {
            _navigationService = navigationService;
            _currentApplicationFlowService = currentApplicationFlowService;
            _userContext = userContext;
            _snackbarService = snackbarService;
            _pageBehaviorService = pageBehaviorService;
            _popupNavigation = popupNavigation;
            _genericPopupCreator = genericPopupCreator;
            _backendInitializationHelper = backendInitializationHelper;

            // SetPasswordCommand can run only while NextButtonEnabled is true.
            SetPasswordCommand = new ApplicationCommand(async () => await SetPassword(), () => NextButtonEnabled);
            PasswordUnfocusedCommand = new ApplicationCommand(PasswordUnfocused);
            PasswordRetryUnfocusedCommand = new ApplicationCommand(PasswordRetryUnfocused);
            GoBackCommand = new ApplicationCommand(GoBack);
            VerifyPasswordCommand = new ApplicationCommand(VerifyPassword);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            // Routes the back button through GoBack, so any typed data triggers the abandon
            // confirmation. OnNavigatedFrom removes this action.
            _pageBehaviorService.InsertPageCustomBackButtonAction(() => GoBackCommand.Execute());
            base.OnNavigatedTo(parameters);
        }

        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            _pageBehaviorService.RemovePageCustomBackButtonAction();
            base.OnNavigatedFrom(parameters);
        }

        private async Task SetPassword()
        {
            // A mismatch is shown on the confirmation field and announced through SemanticHelper,
            // so the message reaches assistive output as well.
            if (Password != PasswordRetry)
            {
                PasswordRetryErrorText = Localization.PasswordsAreDifferent;
                PasswordRetryError = true;
                SemanticHelper.Announce(PasswordRetryErrorText);
                return;
            }

            // Example: "abcdefgh" passes the length rule but fails here, while "abcdefg1" passes.
            // The alert appears only when DeviceInfo reports a known platform; either way the
            // password is not stored.
            if (!Password.ContainsAnyNumber())
            {
                if (DeviceInfo.Platform != DevicePlatform.Unknown)
                {
                    await Microsoft.Maui.Controls.Application.Current.MainPage.DisplayAlert(Localization.Error, Localization.PasswordMustContainsAtLeastOneDigit, Localization.Ok);
                }

                return;
            }

            // Clears a mismatch error left from an earlier attempt before saving.
            PasswordRetryError = false;
            PasswordRetryErrorText = null;
            _userContext.SetPassword(Password);
            // CHANGE_PASSWORD and SET_PIN both return to SecurityOptions and differ only in the
            // snackbar text. Any other flow runs backend initialization with
            // ConfigurationComplete.
            switch (_currentApplicationFlowService.Get())
            {
                case ApplicationFlow.CHANGE_PASSWORD:
                    await _navigationService.GoBackToAsync("SecurityOptions", null, true);
                    _snackbarService.ShowSnackbar(Localization.PasswordIsChanged);
                    break;
                case ApplicationFlow.SET_PIN:
                    await _navigationService.GoBackToAsync("SecurityOptions", null, true);
                    _snackbarService.ShowSnackbar(Localization.PinWasSet);
                    break;
                default:
                    await _backendInitializationHelper.PerformBackendInitializationAsync("ConfigurationComplete", CancellationToken.None);
                    break;
            }
        }

        /// <summary>
        /// Only ever turns NextButtonEnabled on, when both fields have at least eight characters.
        /// Turning it off is left to the property setters through IsNextButtonEnabled.
        /// </summary>
        private void VerifyPassword()
        {
            if (!IsPasswordTooShort(Password) && !IsPasswordTooShort(PasswordRetry))
            {
                NextButtonEnabled = true;
            }

            SetPasswordCommand.RaiseCanExecuteChanged();
        }

        private async void GoBack()
        {
            // With both fields empty there is nothing to lose, so it goes back directly. Otherwise
            // it pushes a confirmation popup, with HandleGoBackAccepted as the accept action.
            if (string.IsNullOrEmpty(Password) && string.IsNullOrEmpty(PasswordRetry))
            {
                await _navigationService.GoBackAsync();
                return;
            }

            await _popupNavigation.PushAsync(_genericPopupCreator.Create(HandleGoBackAccepted,
                LocalizationResourceManager.Instance["Abandon"].ToString(),
                LocalizationResourceManager.Instance["Stay"].ToString(),
                LocalizationResourceManager.Instance["DoYouWantToAbandonDataQuestion"].ToString(),
                LocalizationResourceManager.Instance["EnteredDataWillNotBeSaved"].ToString()));
        }

        private async Task HandleGoBackAccepted()
        {
            // In the change-password flow it returns to SecurityOptions and passes
            // PasswordChanged. Other flows go back one page.
            if (_currentApplicationFlowService.Get() == ApplicationFlow.CHANGE_PASSWORD)
            {
                await _navigationService.GoBackToAsync("SecurityOptions", NavigationParametersHelper.BuildParameters(
                    NavigationParametersHelper.ValueIs(nameof(PasswordChanged), PasswordChanged)));
            }
            else
            {
                await _navigationService.GoBackAsync();
            }
        }

        private bool IsNextButtonEnabled()
        {
            // Any shown error blocks the button.
            if (PasswordError || PasswordRetryError)
            {
                return false;
            }

            // A null field gives false, because a lifted comparison with null is false. For
            // example, an 8-character Password with a null PasswordRetry yields false.
            return Password?.Length >= 8 && PasswordRetry?.Length >= 8;
        }

        private void PasswordUnfocused()
        {
            // Runs when the field loses focus. It only sets the error; the Password setter clears
            // it on the next edit.
            if (IsPasswordTooShort(Password))
            {
                PasswordErrorText = Localization.PasswordIsTooShort;
                PasswordError = true;
            }
        }

        private void PasswordRetryUnfocused()
        {
            if (IsPasswordTooShort(PasswordRetry))
            {
                PasswordRetryErrorText = Localization.PasswordIsTooShort;
                PasswordRetryError = true;
            }
        }

        /// <summary>
        /// Null counts as too short: null?.Length &gt;= 8 is false, so the negation is true. Seven
        /// characters are too short; eight are not.
        /// </summary>
        private static bool IsPasswordTooShort(string password) => !(password?.Length >= 8);
    }
}
