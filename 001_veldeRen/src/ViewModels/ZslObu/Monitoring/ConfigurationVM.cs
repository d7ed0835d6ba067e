/*
 * Backs a configuration screen where the user picks a vehicle and, when that vehicle has several,
 * a locator before monitoring starts. Each selection is written straight into a RideConfiguration
 * object. InitializeAsync loads the vehicle list and selects the vehicle automatically when there
 * is only one. The choose commands open chooser screens, and their results come back as parameters
 * handled in OnNavigatedTo. StartMonitoringCommand checks airplane mode, asks for confirmation,
 * stores the configuration in IRideConfigurationService and calls StartMonitoringAsync, while
 * InitialStateChanged tracks user edits for the cancel prompt.
 */
using AutoMapper;
using Prism.Navigation;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Helpers;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.Contracts.Providers;
using veldeRen.Application.Contracts.Wrappers;
using veldeRen.Domain.Enums.Common;
using veldeRen.Domain.Models.Backend.Status;
using veldeRen.Resources.Localization;
using veldeRen.Services.Interfaces;
using veldeRen.Domain.Models.RideConfiguration;
using veldeRen.Application.Models;
using veldeRen.Classes.Base;
using veldeRen.Customs;
using veldeRen.Navigation.Interfaces;
using veldeRen.Domain.Enums;
using veldeRen.Application.Extensions;
using veldeRen.Helpers;
using veldeRen.Popups.Interfaces;
using RideVehicle = veldeRen.Domain.Models.RideConfiguration.Vehicle;
using StatusVehicle = veldeRen.Domain.Models.Backend.Status.Vehicle;

namespace veldeRen.ViewModels.ZslObu.Monitoring
{
    /// <summary>
    /// The property setters copy every selection into RideConfiguration, so the object handed to
    /// the ride configuration service at start already matches what the screen shows.
    /// </summary>
    public class ConfigurationVM : VeldeRenBindableBase
    {
        private readonly IMapper _mapper;
        private readonly IRideConfigurationService _rideConfigurationService;
        private readonly IZslObuService _zslObuService;
        private readonly IETollNavigationService _veldeRenNavigationService;
        private readonly IExecutionWrapper _executionWrapper;
        private readonly ILoadingPopupService _loadingPopupService;
        private readonly IAirplaneModeProvider _airplaneModeProvider;
        private readonly IPageBehaviorService _pageBehaviorService;
        private readonly ILoadingPopupModelCreator _loadingPopupModelCreator;
        private readonly IStatusProvider _statusProvider;
        private readonly IETollPopupNavigationService _popupNavigation;
        private readonly IGenericPopupCreator _genericPopupCreator;
        private bool _weightCategoryIncreasedVisible;
        private RideVehicle? _selectedVehicle;
        private string? _selectedLocator;
        private bool _multipleVehiclesAvailable;
        /// <summary>
        /// Has no public property: it is set only by the SelectedVehicle setter and read only by
        /// ChooseLocatorCommand to decide whether the locator chooser opens.
        /// </summary>
        private bool _multipleLocatorsAvailable;
        private bool _travelingWithTrailer;

        /// <summary>
        /// Static so other screens can navigate here without an instance; NavigationIdentifier
        /// returns the same value.
        /// </summary>
        public static string NavigationId => "ZslObuMonitoringConfiguration";

        public override string NavigationIdentifier => NavigationId;

        public RideConfiguration RideConfiguration
        {
            get => _rideConfiguration;
            set => SetProperty(ref _rideConfiguration, value);
        }

        public bool WeightCategoryIncreasedVisible
        {
            get => _weightCategoryIncreasedVisible;
            set => SetProperty(ref _weightCategoryIncreasedVisible, value);
        }

        public RideVehicle? SelectedVehicle
        {
            get => _selectedVehicle;
            set
            {
                // A different value assigned once IsInitialized is true sets InitialStateChanged,
                // which GoBackAsync reads to choose the wording of the cancel prompt.
                if (IsInitialized && value != _selectedVehicle)
                    InitialStateChanged = true;

                SetProperty(ref _selectedVehicle, value);
                // The vehicle is written into RideConfiguration even when it is null, but the
                // locator and trailer resets below run only for a non-null vehicle, so clearing
                // the vehicle keeps the previous locator state.
                RideConfiguration.Vehicle = value;

                if (value is not null)
                {
                    // The locator is reset for every vehicle; with a null or empty list no locator
                    // is selected and the locator screen is not offered.
                    switch (value.ZslBusinessIdList?.Count)
                    {
                        case > 1:
                            SelectedLocator = null;
                            _multipleLocatorsAvailable = true;
                            break;
                        case 1:
                            // RideConfiguration.Vehicle is the same object as value here, because
                            // it was assigned just above.
                            if (RideConfiguration.Vehicle.ZslBusinessIdList is not null)
                                SelectedLocator = RideConfiguration.Vehicle.ZslBusinessIdList.First();
                            _multipleLocatorsAvailable = false;
                            break;
                        default:
                            SelectedLocator = null;
                            _multipleLocatorsAvailable = false;
                            break;
                    }

                    // Picking a vehicle clears the trailer choice, and through the
                    // TravelingWithTrailer setter this also resets
                    // RideConfiguration.WeightCategoryIncreased to false.
                    TravelingWithTrailer = false;
                    // The increased-weight option is shown only for the two category codes tested
                    // here.
                    WeightCategoryIncreasedVisible = value.Category is 14 or 42;
                    SelectedLocator = RideConfiguration.MonitoringDeviceId;
                }
            }
        }

        public string? SelectedLocator
        {
            get => _selectedLocator;
            set
            {
                if (IsInitialized && value != _selectedLocator)
                    InitialStateChanged = true;

                SetProperty(ref _selectedLocator, value);
                // Every assignment, null included, is copied into MonitoringDeviceId.
                RideConfiguration.MonitoringDeviceId = value;
            }
        }

        public bool MultipleVehiclesAvailable
        {
            get => _multipleVehiclesAvailable;
            set => SetProperty(ref _multipleVehiclesAvailable, value);
        }

        public bool TravelingWithTrailer
        {
            get => _travelingWithTrailer;
            set
            {
                // Unlike the vehicle and locator setters, changing this value does not set
                // InitialStateChanged.
                SetProperty(ref _travelingWithTrailer, value);
                RideConfiguration.WeightCategoryIncreased = value;
            }
        }

        public ApplicationCommand StartMonitoringCommand { get; }

        public ApplicationCommand ShowWeightExceededInformationCommand { get; }

        public ApplicationCommand ShowVehicleAndBillingAccountInformationCommand { get; }

        public ApplicationCommand ChooseVehicleCommand { get; }

        public ApplicationCommand ChooseLocatorCommand { get; set; }

        public ApplicationCommand ShowLocatorInformationCommand { get; }

        public ApplicationCommand GoBackCommand { get; }

        public ApplicationCommand RechargeAccountCommand { get; }

        private RideConfiguration _rideConfiguration = new();

        /// <summary>
        /// Filled from the AvailableVehicles navigation parameter during initialization and
        /// refilled by ChooseVehicleCommand; SetInitialConfigurationAsync decides from its count
        /// whether to auto-select.
        /// </summary>
        public ObservableCollection<StatusVehicle> AvailableVehicles { get; init; } = new();

        public ConfigurationVM(IMapper mapper,
            IRideConfigurationPopupsService rideConfigurationPopupsService,
            IETollNavigationService veldeRenNavigationService,
            IETollPopupNavigationService popupNavigation,
            IGenericPopupCreator genericPopupCreator,
            IRideConfigurationService rideConfigurationService,
            IZslObuService zslObuService,
            ITimeConsumingOperationService timeConsumingOperationService,
            IExecutionWrapper executionWrapper,
            ILoadingPopupService loadingPopupService,
            IAirplaneModeProvider airplaneModeProvider,
            IPageBehaviorService pageBehaviorService,
            ILoadingPopupModelCreator loadingPopupModelCreator,
            IStatusProvider statusProvider)
        {
            _mapper = mapper;
            _veldeRenNavigationService = veldeRenNavigationService;
            _rideConfigurationService = rideConfigurationService;
            _zslObuService = zslObuService;
            _executionWrapper = executionWrapper;
            _loadingPopupService = loadingPopupService;
            _airplaneModeProvider = airplaneModeProvider;
            _pageBehaviorService = pageBehaviorService;
            _loadingPopupModelCreator = loadingPopupModelCreator;
            _statusProvider = statusProvider;
            _popupNavigation = popupNavigation;
            _genericPopupCreator = genericPopupCreator;

            ShowWeightExceededInformationCommand = new ApplicationCommand(async () => await rideConfigurationPopupsService.ShowWeightExceededInformationAsync());
            ShowVehicleAndBillingAccountInformationCommand = new ApplicationCommand(async () =>
            {
                await popupNavigation.PushAsync(genericPopupCreator.Create(null, Localization.Close,
                    cancelText: null, $"{Localization.Attention}!",
                    Localization.SelectedVehicleWillOnlyBeUsedToMonitorZslObu, "vehicle_and_billing_account_light",
                    darkThemeIcon: "vehicle_and_billing_account_dark"));
            });
            // Reloads the list from the service while the loader is shown, treating a null reply
            // as an empty list, then opens the vehicle chooser with SkipSettingCurrentVehicle set;
            // a SelectedVehicle parameter arriving back here is handled in OnNavigatedTo.
            ChooseVehicleCommand = new ApplicationCommand(async () => await timeConsumingOperationService.PerformWithLoader(async () =>
            {
                AvailableVehicles.Clear();
                AvailableVehicles.AddRange(await zslObuService.GetVehiclesAvailableForMonitoringAsync() ?? new List<StatusVehicle>());

                await _veldeRenNavigationService.NavigateAsync(Vehicle.ChooseVM.NavigationId, NavigationParametersHelper.BuildParameters(NavigationParametersHelper.ValueIs("SkipSettingCurrentVehicle", true), NavigationParametersHelper.ValueIs("Vehicles", AvailableVehicles)));
            }));
            ChooseLocatorCommand = new ApplicationCommand(async () =>
            {
                // Navigates only when the selected vehicle has more than one locator. With exactly
                // one, the SelectedVehicle setter has already chosen it; with none there is
                // nothing to choose, so the command does nothing.
                if (_multipleLocatorsAvailable)
                    await _veldeRenNavigationService.NavigateAsync(Locator.ChooseVM.NavigationId, NavigationParametersHelper.BuildParameters(
                        NavigationParametersHelper.ValueIs("AvailableLocators", SelectedVehicle!.ZslBusinessIdList), NavigationParametersHelper.ValueIs("SelectedLocator", SelectedLocator)));
            });
            ShowLocatorInformationCommand = new ApplicationCommand(async () =>
            {
                await popupNavigation.PushAsync(genericPopupCreator.Create(null, Localization.Close, cancelText: null, Localization.Locator,
                    Localization.WhatIsLocatorAndHowToUseIt, "location_pin", darkThemeIcon: "location_pin_dark"));
            });
            GoBackCommand = new ApplicationCommand(async () => await GoBackAsync());
            StartMonitoringCommand = new ApplicationCommand(async () => await TryBeginMonitoringAsync());
            // Maps the vehicle's billing account to a BillingAccountDto for the recharge screen; a
            // PaymentResult parameter arriving on return makes OnNavigatedTo call
            // UpdateSelectedVehicleData.
            RechargeAccountCommand = new ApplicationCommand(async () => await veldeRenNavigationService.NavigateAsync("BillingAccountRecharge",
                    parameters: NavigationParametersHelper.BuildParameters(NavigationParametersHelper.ValueIs("BillingAccountDto", mapper.Map<BillingAccountDto>(RideConfiguration.Vehicle.BillingAccount))), applicationFlow: ApplicationFlow.BillingAccountRechargeViaLimitExceeded));
        }

        public override async Task InitializeAsync([NotNull] INavigationParameters parameters)
        {
            // Vehicles are appended without clearing the collection first, so any entries already
            // in it are kept.
            AvailableVehicles.AddRange(parameters.GetValue<IList<StatusVehicle>>("AvailableVehicles"));
            // Runs before base.InitializeAsync; if IsInitialized is still false at this point, the
            // automatic selection is not counted as a user change.
            await SetInitialConfigurationAsync();

            await base.InitializeAsync(parameters);
        }

        public override void OnNavigatedTo([NotNull] INavigationParameters parameters)
        {
            // Replaces the page's back button action with the confirmation popup from GoBackAsync;
            // OnNavigatedFrom removes the action again.
            _pageBehaviorService.InsertPageCustomBackButtonAction(async () =>
            {
                await GoBackAsync();
            });

            if (parameters.ContainsKey("SelectedVehicle"))
            {
                // Assigning the mapped vehicle runs the SelectedVehicle setter, which resets the
                // locator. Executing ChooseLocatorCommand next opens the locator chooser
                // immediately when the new vehicle has several locators.
                SelectedVehicle = _mapper.Map<RideVehicle>(parameters.GetValue<StatusVehicle>("SelectedVehicle"));
                MultipleVehiclesAvailable = false;
                ChooseLocatorCommand.Execute();
            }

            // Applied after the vehicle so the setter's reset does not wipe out a returned
            // locator. Example: a vehicle with three locators sets the locator to null, the
            // chooser returns one, and this line stores it.
            if (parameters.ContainsKey("SelectedLocator"))
                SelectedLocator = parameters.GetValue<string>("SelectedLocator");

            // After a recharge, only the balance of the current selection is refreshed, and the
            // vehicle is not selected again, so the chosen locator is kept.
            if (parameters.ContainsKey("PaymentResult") && SelectedVehicle is not null)
                UpdateSelectedVehicleData();

            base.OnNavigatedTo(parameters);
        }

        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            // Pairs with the back button registration in OnNavigatedTo.
            _pageBehaviorService.RemovePageCustomBackButtonAction();
            base.OnNavigatedFrom(parameters);
        }

        private async Task GoBackAsync()
        {
            // The confirm action navigates back. The message depends on InitialStateChanged, so
            // the user gets a different warning when a selection was changed.
            await _popupNavigation.PushAsync(_genericPopupCreator.Create(async () =>
                {
                    await _veldeRenNavigationService.GoBackAsync();
                }, Localization.YesCancel, Localization.No, Localization.CancelConfiguration, InitialStateChanged ? Localization.AreYouSureToCancelConfigurationWithChanges : Localization.AreYouSureToCancelConfiguration,
                "cancel_configuration_light", darkThemeIcon: "cancel_configuration_dark"));
        }

        private async Task TryBeginMonitoringAsync()
        {
            // With airplane mode on, only an information popup appears and no start confirmation
            // is offered.
            if (_airplaneModeProvider.IsAirplaneModeOn())
            {
                await _popupNavigation.PushAsync(_genericPopupCreator.Create(null, Localization.Ok,
                    null, Localization.AirplaneMode, Localization.PleaseDisableAirplaneModeZslObu,
                    "airplane_mode_light", darkThemeIcon: "airplane_mode_dark"));
                return;
            }

            // BeginMonitoringAsync runs only when the user confirms this popup.
            await _popupNavigation.PushAsync(_genericPopupCreator.Create(async () =>
                await BeginMonitoringAsync(), Localization.Begin, Localization.No, Localization.StartZslObuMonitoring,
                Localization.ZslObuConfigurationConfirmationInfo, "start_zsl_obu_light", darkThemeIcon: "start_zsl_obu_dark"));
        }

        private async Task BeginMonitoringAsync()
        {
            await _executionWrapper.ExecuteWithNetworkRequiredAsync(async () =>
            {
                await _loadingPopupService.ShowLoaderAsync(_loadingPopupModelCreator.DeviceActivationInProgressPopup);

                // DuringRide is cleared and the configuration is stored in the service before
                // StartMonitoringAsync is called, so the service holds the current selections when
                // monitoring begins.
                RideConfiguration.DuringRide = false;
                _rideConfigurationService.SetRideConfiguration(RideConfiguration);

                // Only the first callback navigates to the in-progress screen, and it hides the
                // loader afterwards; the other two only hide the loader and leave the user on this
                // page.
                await _zslObuService.StartMonitoringAsync(async (_, _) =>
                {
                    await _veldeRenNavigationService.NavigateAsync("ZslObuMonitoringInProgress");
                    await _loadingPopupService.HideLoaderAsync();
                }, async (_, _) => await _loadingPopupService.HideLoaderAsync(),
                    async (_, _) => await _loadingPopupService.HideLoaderAsync());
            });
        }

        private async Task SetInitialConfigurationAsync()
        {
            // Exactly one vehicle is selected automatically, while zero or several set
            // MultipleVehiclesAvailable so the user has to choose. Example: with 3 vehicles
            // nothing is selected and the flag becomes true.
            if (AvailableVehicles.Count == 1)
            {
                SelectedVehicle = await GetFirstAvailableVehicleAsync();
            }
            else
            {
                MultipleVehiclesAvailable = true;
            }
        }

        /// <summary>
        /// With refresh set, the list is reloaded first and a null reply becomes an empty list. The
        /// first entry, or null when the list is empty, is then passed to the mapper.
        /// </summary>
        private async Task<RideVehicle?> GetFirstAvailableVehicleAsync(bool refresh = false)
        {
            if (refresh)
            {
                AvailableVehicles.Clear();
                AvailableVehicles.AddRange(await _zslObuService.GetVehiclesAvailableForMonitoringAsync() ?? new List<StatusVehicle>());
            }

            return _mapper.Map<RideVehicle>(AvailableVehicles.FirstOrDefault());
        }

        private void UpdateSelectedVehicleData()
        {
            // Looks up the vehicle with the same Id in the latest status; if that vehicle, its
            // billing account or its balance info is missing, the selection is left unchanged.
            var vehicleAfterOverdueDebtTransaction = _statusProvider.GetStatus()?.Vehicles?.FirstOrDefault(x => x.Id == SelectedVehicle!.Id);
            if (vehicleAfterOverdueDebtTransaction?.BillingAccount?.BalanceInfo is null)
                return;
            // Copies only the balance Value onto the existing selected vehicle object, bypassing
            // the SelectedVehicle setter, so InitialStateChanged and the locator are left as they
            // are.
            SelectedVehicle!.BillingAccount!.BalanceInfo!.Value = vehicleAfterOverdueDebtTransaction.BillingAccount.BalanceInfo.Value;
        }
    }
}
