/*
 * Drives a two-pass PIN setup on one page type. The first instance waits for four digits, then
 * navigates to a second SetPin page and passes the entry under the PinToRepeat key. That instance
 * runs in repeating mode: it compares the new entry with the passed one, stores the PIN on a match
 * and routes on by application flow. A mismatch sets an error and empties the entry. ValidatePin
 * also shakes the pad through an event and vibrates the device.
 */
using Components.MAUI.Services.Interfaces;

using veldeRen.Application.Contracts.Contexts;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Classes.Base;
using veldeRen.Customs;
using veldeRen.Domain.Enums.Common;
using veldeRen.Events.Common.SetPin;
using veldeRen.Helpers;
using veldeRen.Navigation.Interfaces;
using veldeRen.Resources.Localization;

using Microsoft.Maui.Devices;

using Prism.Events;
using Prism.Navigation;

namespace veldeRen.ViewModels.Configuration
{
    public class SetPinVM : VeldeRenBindableBase
    {
        /// <summary>
        /// Key written by GoToRepeatPin and read by Initialize. Its presence alone switches the
        /// page into repeating mode.
        /// </summary>
        private const string ConstPinToRepeat = "PinToRepeat";

        private readonly IETollNavigationService _navigationService;
        private readonly ICurrentApplicationFlowService _currentApplicationFlowService;
        private readonly IEventAggregator _eventAggregator;
        private readonly IUserContext _userContext;
        private readonly ISnackbarService _snackbarService;

        private bool _repeating = false;
        private string? _pinToRepeat = null;
        private string? _pin;
        public string? Pin
        {
            get => _pin;
            set
            {
                SetProperty(ref _pin, value);
                HandlePinChanged();
            }
        }

        private string? _title;
        public string? Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        private bool _pinRepeatError;
        public bool PinRepeatError
        {
            get => _pinRepeatError;
            set => SetProperty(ref _pinRepeatError, value);
        }

        private string? _pinRepeatErrorText;
        public string? PinRepeatErrorText
        {
            get => _pinRepeatErrorText;
            set => SetProperty(ref _pinRepeatErrorText, value);
        }

        public ApplicationCommand ValidatePinCommand { get; }

        public SetPinVM(IETollNavigationService navigationService,
            ICurrentApplicationFlowService currentApplicationFlowService,
            IEventAggregator eventAggregator,
            IUserContext userContext,
            ISnackbarService snackbarService) : base()
        {
            _navigationService = navigationService;
            _currentApplicationFlowService = currentApplicationFlowService;
            _eventAggregator = eventAggregator;
            _userContext = userContext;
            _snackbarService = snackbarService;

            ValidatePinCommand = new ApplicationCommand(ValidatePin);
        }

        public override void Initialize(INavigationParameters parameters)
        {
            // Sets the backing field rather than Pin, so HandlePinChanged does not run during
            // initialization.
            _pin = null; // We are resetting the Pin, so we don't block the user on the first entry screen
            if (parameters is not null && parameters.ContainsKey(ConstPinToRepeat))
            {
                _pinToRepeat = parameters.GetValue<string>(ConstPinToRepeat);
                _repeating = true;
            }

            // PinRepeatErrorText is set ahead of time. It matters only once PinRepeatError becomes
            // true.
            if (_repeating)
            {
                PinRepeatErrorText = Localization.PinsAreDifferent;
                Title = Localization.RepeatPin;
            }
            else
            {
                Title = _currentApplicationFlowService.Get() == ApplicationFlow.CHANGE_PIN
                    ? Localization.NewPin
                    : Localization.SetPin;
            }
            base.Initialize(parameters);
        }

        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            // Going through the property runs HandlePinChanged with null. Null matches none of its
            // length checks, so nothing navigates.
            Pin = null;
            base.OnNavigatedFrom(parameters);
        }

        private void ValidatePin()
        {
            // The first pass has nothing to compare against. A matching repeat is completed by
            // HandlePinChanged.
            if (!_repeating) return;
            if (Pin == _pinToRepeat) // HandlePinChanged will navigate
            {
                return;
            }

            _eventAggregator.GetEvent<ShakePinPadEvent>().Publish();
            if (DeviceInfo.Platform != DevicePlatform.Unknown)
            {
                Vibration.Vibrate();
            }

            PinRepeatError = true;
            // Setting an empty Pin re-enters HandlePinChanged with length 0. That neither clears
            // the error nor submits, so the error stays until the next digit.
            Pin = string.Empty;
        }

        private async Task TrySetPin()
        {
            // Checks again for a mismatch. For example, a first entry of 1234 and a repeat of 1243
            // give an error and an empty entry.
            if (Pin != _pinToRepeat)
            {
                PinRepeatError = true;
                Pin = string.Empty;
                return;
            }

            _userContext.SetPin(Pin, true);
            // CHANGE_PIN returns to SecurityOptions, and FORGOT_PIN goes to Authentication and
            // reports the reset. SET_PIN continues to SetPassword. Any other flow also goes to
            // SetPassword, but with the same trailing navigation argument as FORGOT_PIN.
            switch (_currentApplicationFlowService.Get())
            {
                case ApplicationFlow.CHANGE_PIN:
                {
                    await _navigationService.GoBackToAsync("SecurityOptions", null, true);
                    _snackbarService.ShowSnackbar(Localization.PinCodeIsChanged);
                    break;
                }
                case ApplicationFlow.FORGOT_PIN:
                    await _navigationService.NavigateAsync("Authentication", null, false, false, false, false, null, true);
                    _snackbarService.ShowSnackbar(Localization.PinCodeIsReset);
                    break;
                case ApplicationFlow.SET_PIN:
                {
                    await _navigationService.NavigateAsync("SetPassword");
                    break;
                }
                default:
                    await _navigationService.NavigateAsync("SetPassword", null, false, false, false, false, null, true);
                    break;
            }
        }

        private void GoToRepeatPin()
        {
            _navigationService.NavigateAsync("SetPin", NavigationParametersHelper.BuildParameters(
                NavigationParametersHelper.ValueIs(ConstPinToRepeat, Pin)));
        }

        /// <summary>
        /// First pass: exactly four characters move to the repeat page. Repeat pass: any non-empty
        /// entry clears the previous error, so after a mismatch the first new digit removes it. At
        /// four characters with no error, the PIN is submitted.
        /// </summary>
        private async Task HandlePinChanged()
        {
            if (!_repeating)
            {
                if (_pin?.Length == 4)
                {
                    GoToRepeatPin();
                }
            }
            else
            {
                if (_pin?.Length > 0)
                {
                    PinRepeatError = false;
                }

                if (_pin?.Length == 4 && !PinRepeatError)
                {
                    await TrySetPin();
                }
            }
        }
    }
}
