/*
 * Checks a four-digit PIN, or biometrics, against the user context. On success it either resumes
 * an interrupted ride or opens Home on a cleared stack. Both the submit command and the biometrics
 * event lead to OnAuthenticatedAsync. Each status the user context returns, whether from a failed
 * attempt or from arriving on the page, goes through ShowAuthenticationResult. That method sets
 * the lock flag and error text, and while a lock has a time it starts LiftLockWhenExpiredAsync to
 * read the status again once that time passes. The constructor makes the biometrics subscription
 * and Destroy removes it. The no-op back action is installed on arrival and removed on leaving.
 */
using Components.MAUI.Localization;
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Contexts;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Classes.Base;
using veldeRen.Customs;
using veldeRen.Domain.Enums;
using veldeRen.Domain.Enums.Common;
using veldeRen.Domain.Models.Security;
using veldeRen.Events.Common;
using veldeRen.Helpers;
using veldeRen.Navigation.Interfaces;
using veldeRen.Services.Interfaces;
using Prism.Events;
using Prism.Navigation;

namespace veldeRen.ViewModels.Security
{
    /// <summary>
    /// Sign-in with the PIN or, when enabled, biometrics. Three wrong PINs lock the pad until the
    /// lock time the authentication service sets has passed.
    /// </summary>
    public class AuthenticationVM : VeldeRenBindableBase
    {
        /// <summary>
        /// Submit ignores a PIN of any other length, so an incomplete pad never reaches the user
        /// context.
        /// </summary>
        private const int PinLength = 4;

        private readonly IETollNavigationService _navigationService;
        private readonly IUserContext _userContext;
        private readonly ISettings _settings;
        private readonly IRideConfigurationService _rideConfigurationService;
        private readonly IRideService _rideService;
        private readonly ISentListProvider _sentListProvider;
        private readonly IEventAggregator _eventAggregator;
        private readonly IPageBehaviorService _pageBehaviorService;
        /// <summary>
        /// Kept so that Destroy can unsubscribe from the biometrics event.
        /// </summary>
        private readonly SubscriptionToken _biometricsLoginSubscriptionToken;

        private string _pinValue;
        public string PinValue
        {
            get => _pinValue;
            set
            {
                SetProperty(ref _pinValue, value);
                // The next digit clears the error of the previous attempt.
                if (value?.Length > 0)
                {
                    AuthenticationError = false;
                }
            }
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
            set => SetProperty(ref _authenticationLocked, value);
        }

        private string _errorText;
        public string ErrorText
        {
            get => _errorText;
            set => SetProperty(ref _errorText, value);
        }

        public ApplicationCommand PinSubmitCommand { get; }
        public ApplicationCommand ResetPinCommand { get; }

        public AuthenticationVM(IETollNavigationService navigationService,
            IUserContext userContext,
            ISettings settings,
            IRideConfigurationService rideConfigurationService,
            IRideService rideService,
            ISentListProvider sentListProvider,
            IEventAggregator eventAggregator,
            IPageBehaviorService pageBehaviorService)
        {
            _navigationService = navigationService;
            _userContext = userContext;
            _settings = settings;
            _rideConfigurationService = rideConfigurationService;
            _rideService = rideService;
            _sentListProvider = sentListProvider;
            _eventAggregator = eventAggregator;
            _pageBehaviorService = pageBehaviorService;

            PinSubmitCommand = new ApplicationCommand(SubmitPinAsync);
            // The PIN is reset after the password is confirmed; the flow tells the PIN pages where
            // to go afterwards.
            ResetPinCommand = new ApplicationCommand(async () =>
                await _navigationService.NavigateAsync("ProvidePassword", applicationFlow: ApplicationFlow.PinReset));

            // The page publishes this each time it appears.
            _biometricsLoginSubscriptionToken = _eventAggregator.GetEvent<BiometricsLoginOccuredEvent>()
                .Subscribe(async () => await AuthenticateWithBiometricsAsync());
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            // A no-op action, so the hardware back button cannot leave this page without the PIN.
            _pageBehaviorService.InsertPageCustomBackButtonAction(() => { });
            // Each visit starts with an empty pad. Setting it empty does not touch
            // AuthenticationError; the next line sets the error from the current status.
            PinValue = string.Empty;
            // A lock still running from an earlier visit shows at once, and its timer starts
            // again.
            ShowAuthenticationResult(_userContext.GetAuthenticationStatus());
            base.OnNavigatedTo(parameters);
        }

        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            _pageBehaviorService.RemovePageCustomBackButtonAction();
            base.OnNavigatedFrom(parameters);
        }

        public override void Destroy()
        {
            _eventAggregator.GetEvent<BiometricsLoginOccuredEvent>().Unsubscribe(_biometricsLoginSubscriptionToken);
            base.Destroy();
        }

        private async Task SubmitPinAsync()
        {
            // While locked, or with a PIN that is not four digits long, nothing is checked. A null
            // PinValue also fails the length test.
            if (AuthenticationLocked || PinValue?.Length != PinLength)
            {
                return;
            }

            var result = _userContext.AuthenticateWithPin(PinValue);
            // Cleared before navigating or showing an error, so a failed attempt leaves an empty
            // pad. The empty value leaves the error flag to the code below.
            PinValue = string.Empty;

            if (result.AuthenticationStatus == AuthenticationStatus.Authenticated)
            {
                await OnAuthenticatedAsync();
                return;
            }

            ShowAuthenticationResult(result);
            // A wrong PIN that triggers the lock shows the lock message. The plain wrong-PIN
            // message appears only when no lock is in force.
            if (!AuthenticationLocked)
            {
                ErrorText = LocalizationResourceManager.Instance["IncorrectPin"].ToString();
                AuthenticationError = true;
            }
        }

        private async Task AuthenticateWithBiometricsAsync()
        {
            // Biometrics are tried only when switched on in the settings and the PIN is not locked.
            if (!_settings.IsBiometricAuthOn || AuthenticationLocked)
            {
                return;
            }

            // Any status other than Authenticated leaves the page as it is, with no error shown.
            if (await _userContext.AuthenticateWithBiometricsAsync() == AuthenticationStatus.Authenticated)
            {
                await OnAuthenticatedAsync();
            }
        }

        /// <summary>
        /// Shows or lifts the lock; a lock is lifted by itself once its time has passed.
        /// </summary>
        private void ShowAuthenticationResult(AuthenticationResult result)
        {
            // The service clears the lock time once it has passed but leaves the status Locked.
            AuthenticationLocked = result.AuthenticationStatus == AuthenticationStatus.Locked && result.LockDateTime is not null;

            // Not locked, which includes a Locked status whose time has been cleared, removes the
            // error. This is how the timer below lifts the lock.
            if (!AuthenticationLocked)
            {
                AuthenticationError = false;
                return;
            }

            // Shows the lock's end as hours and minutes, for example 14:05 for a lock ending at
            // 14:05:30.
            ErrorText = string.Format(LocalizationResourceManager.Instance["AuthenticationLockedUntil"].ToString(),
                result.LockDateTime?.ToString("HH:mm"));
            AuthenticationError = true;

            if (result.LockDateTime is DateTime lockDateTime)
            {
                // Not awaited, so the page stays usable. When it fires it comes back through this
                // method, which starts a new timer if the service reports another lock time.
                _ = LiftLockWhenExpiredAsync(lockDateTime);
            }
        }

        private async Task LiftLockWhenExpiredAsync(DateTime lockDateTime)
        {
            // Both times are compared in local time. A lock time that has already passed skips the
            // delay and checks again at once.
            var remaining = lockDateTime - DateTime.Now;
            if (remaining > TimeSpan.Zero)
            {
                await Task.Delay(remaining);
            }

            // Asks the user context again instead of unlocking here, so the service decides
            // whether the lock is over.
            ShowAuthenticationResult(_userContext.GetAuthenticationStatus());
        }

        /// <summary>
        /// Startup leaves an ongoing ride to this page, so it is restored after sign-in, as
        /// startup does without authentication; otherwise Home opens on a fresh stack.
        /// </summary>
        private async Task OnAuthenticatedAsync()
        {
            var rideConfiguration = _rideConfigurationService.GetRideConfiguration();
            // A saved configuration with DuringRide set means a ride was interrupted. A null
            // configuration goes straight to Home.
            if (rideConfiguration is not null && rideConfiguration.DuringRide)
            {
                // RestoreRideAsync answers through one of two callbacks. On success the ride page
                // opens. When the ride cannot be restored, the summary opens with the sent items
                // and the reason the service passes. Both navigations clear the stack, so back
                // cannot reach this page.
                await _rideService.RestoreRideAsync(
                    completed: async (_, _) => await _navigationService.NavigateAsync(
                        "RideInProgress",
                        clearNavigationStack: true,
                        applicationFlow: ApplicationFlow.BasicFlow),
                    cannotRestoreEvent: async (_, reason) => await _navigationService.NavigateAsync(
                        "RideSummary",
                        parameters: NavigationParametersHelper.BuildParameters(
                            NavigationParametersHelper.ValueIs("SentList", _sentListProvider.GetSentItemsFromRideConfiguration()),
                            NavigationParametersHelper.ValueIs("TerminationReason", reason)),
                        clearNavigationStack: true,
                        applicationFlow: ApplicationFlow.BasicFlow));
                // Without this return, Home would also be opened.
                return;
            }

            // Clearing the stack removes this page, so back cannot return to sign-in.
            await _navigationService.NavigateAsync("Home", clearNavigationStack: true);
        }
    }
}
