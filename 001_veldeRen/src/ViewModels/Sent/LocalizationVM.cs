/*
 * A lookup form whose search command is enabled only when the locator id, sent number and
 * registration number are all non-blank. Running it asks the backend for the last position
 * matching those three values. A found position is published as a PinAddEvent tuple for map
 * subscribers; a missing result shows a warning popup. The view model keeps no map state of its
 * own.
 */
using CommunityToolkit.Maui.Behaviors;
using veldeRen.Application.Contracts.Helpers;
using veldeRen.Application.Contracts.Wrappers;
using veldeRen.Events.Maps;
using veldeRen.Classes.Base;
using veldeRen.Customs;
using veldeRen.Navigation.Interfaces;
using veldeRen.Popups.Interfaces;
using veldeRen.Resources.Localization;
using Prism.Events;
using MapLocation = veldeRen.Model.Common.Map.MapLocation;

namespace veldeRen.ViewModels.Sent
{
    public class LocalizationVM : VeldeRenBindableBase
    {
        public static string NavigationId => "SentLocalization";

        public override string NavigationIdentifier => NavigationId;

        public LocalizationVM(IBackendCommunicationHelper backendCommunicationHelper,
            IEventAggregator eventAggregator,
            IETollPopupNavigationService popupNavigation,
            IGenericPopupCreator genericPopupCreator,
            IExecutionWrapper executionWrapper)
        {
            // The second lambda is the can-execute predicate; each property setter below re-raises
            // it, so a bound button becomes enabled as soon as the last of the three fields is
            // filled.
            SearchCommand = new ApplicationCommand(async () =>
            {
                await executionWrapper.ExecuteWithNetworkRequiredAsync(async () =>
                {
                    // The locator id and sent number are upper-cased with the invariant culture
                    // before sending, while the registration number is passed as typed; `?.` keeps
                    // a null field null instead of throwing.
                    var result = await backendCommunicationHelper.GetZslPositionAsync(LocatorId?.ToUpperInvariant(), SentNumber?.ToUpperInvariant(), RegistrationNumber, CancellationToken.None);

                    // A null response and a response without ZslLastPosition are treated the same
                    // and both lead to the warning popup.
                    if (result != null && result.ZslLastPosition != null)
                    {
                        // The tuple carries (latitude, longitude, SentNumber), so the pin is
                        // labelled with the sent number as currently entered in the form.
                        eventAggregator.GetEvent<PinAddEvent>().Publish((result.ZslLastPosition.Latitude, result.ZslLastPosition.Longitude, SentNumber));
                    }
                    else
                    {
                        await popupNavigation.PushAsync(genericPopupCreator.Create(null, Localization.Ok, null, Localization.Error, Localization.ApplicationWithGivenDataDoesNotExistsOrIncorrectData, "warn_light", darkThemeIcon: "warn_dark"));
                    }
                }, true, null, false, false, true, false);
            }, () => !string.IsNullOrWhiteSpace(LocatorId)
                    && !string.IsNullOrWhiteSpace(SentNumber)
                    && !string.IsNullOrWhiteSpace(RegistrationNumber));
        }

        private string _locatorId;
        public string LocatorId
        {
            get => _locatorId;
            set
            {
                // RaiseCanExecuteChanged runs after every assignment, even when SetProperty found
                // the value unchanged.
                SetProperty(ref _locatorId, value);
                SearchCommand.RaiseCanExecuteChanged();
            }
        }

        private string _sentNumber;
        public string SentNumber
        {
            get => _sentNumber;
            set
            {
                SetProperty(ref _sentNumber, value);
                SearchCommand.RaiseCanExecuteChanged();
            }
        }

        private string _registrationNumber;
        public string RegistrationNumber
        {
            get => _registrationNumber;
            set
            {
                SetProperty(ref _registrationNumber, value);
                SearchCommand.RaiseCanExecuteChanged();
            }
        }

        public ApplicationCommand SearchCommand { get; }
    }
}
