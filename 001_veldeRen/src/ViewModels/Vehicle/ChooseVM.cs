/*
 * Lets the user pick a vehicle from a list and either makes it the application's current vehicle,
 * returns it to the previous page, or both. InitializeAsync reads the list and the mode from
 * navigation parameters, and a PropertyChanged handler then reacts to changes of SelectedVehicle.
 * While the page is shown, the page's custom back button action runs GoBackCommand, which reports
 * a cancelled selection. RechargeCommand opens the recharge flow for a vehicle's billing account.
 */
using AutoMapper;
using veldeRen.Application.Contracts.Contexts;
using veldeRen.Application.Contracts.Providers;
using veldeRen.Application.Models;
using veldeRen.Classes.Base;
using veldeRen.Customs;
using veldeRen.Helpers;
using veldeRen.Navigation.Interfaces;
using veldeRen.Services.Interfaces;
using Prism.Navigation;
using System.Collections.ObjectModel;

namespace veldeRen.ViewModels.Vehicle;

public class ChooseVM : VeldeRenBindableBase
{
    public static string NavigationId => "VehicleChoose";

    private readonly IStatusProvider _statusProvider;
    private readonly IApplicationContext _applicationContext;
    private readonly IETollNavigationService _veldeRenNavigationService;
    private readonly IPageBehaviorService _pageBehaviorService;

    /// <summary>
    /// Set when the SkipSettingCurrentVehicle key is present, whatever its value; it keeps the
    /// application context unchanged and forces a return after selection.
    /// </summary>
    private bool _skipSettingCurrentVehicle = false;

    public ChooseVM(IStatusProvider statusProvider,
        IApplicationContext applicationContext,
        IETollNavigationService veldeRenNavigationService,
        IMapper mapper, IPageBehaviorService pageBehaviorService)
    {
        _statusProvider = statusProvider;
        _applicationContext = applicationContext;
        _veldeRenNavigationService = veldeRenNavigationService;
        _pageBehaviorService = pageBehaviorService;
        _vehicles = [];

        // Going back this way passes SelectVehicleCanceled as true, so the previous page can tell
        // that no vehicle was picked.
        GoBackCommand = new ApplicationCommand(async () => await _veldeRenNavigationService.GoBackAsync(NavigationParametersHelper.BuildParameters(NavigationParametersHelper.ValueIs("SelectVehicleCanceled", true))));
        // The vehicle's billing account is mapped to a BillingAccountDto before it is passed to
        // the recharge page.
        RechargeCommand = new ApplicationCommand<Domain.Models.Backend.Status.Vehicle>(async (Vehicle) => await _veldeRenNavigationService.NavigateAsync("BillingAccountRecharge", NavigationParametersHelper.BuildParameters(NavigationParametersHelper.ValueIs("BillingAccountDto", mapper.Map<BillingAccountDto>(Vehicle.BillingAccount)))));
    }

    private Domain.Models.Backend.Status.Vehicle? _selectedVehicle;
    public Domain.Models.Backend.Status.Vehicle? SelectedVehicle
    {
        get { return _selectedVehicle; }
        set { SetProperty(ref _selectedVehicle, value); }
    }

    private ObservableCollection<Domain.Models.Backend.Status.Vehicle> _vehicles;
    public ObservableCollection<Domain.Models.Backend.Status.Vehicle> Vehicles
    {
        get { return _vehicles; }
        set { SetProperty(ref _vehicles, value); }
    }

    public bool SetAndReturnCurrentVehicle { get; set; }

    public ApplicationCommand GoBackCommand { get; }
    public ApplicationCommand<Domain.Models.Backend.Status.Vehicle> RechargeCommand { get; }

    public override async Task InitializeAsync(INavigationParameters parameters)
    {
        // With null parameters nothing is read, so Vehicles stays the empty list from the
        // constructor and both modes stay off.
        if (parameters != null)
        {
            if (parameters.ContainsKey("SkipSettingCurrentVehicle"))
            {
                _skipSettingCurrentVehicle = true;
            }

            if (parameters.ContainsKey("Vehicles"))
            {
                Vehicles = parameters.GetValue<ObservableCollection<Domain.Models.Backend.Status.Vehicle>>("Vehicles");
            }
            else
            {
                // Without a passed list, the vehicles come from the current status; a missing
                // status or vehicle list yields an empty collection.
                Vehicles = new ObservableCollection<Domain.Models.Backend.Status.Vehicle>(_statusProvider.GetStatus()?.Vehicles ?? []);
            }

            if (parameters.ContainsKey("SetAndReturnCurrentVehicle"))
            {
                SetAndReturnCurrentVehicle = parameters.GetValue<bool>("SetAndReturnCurrentVehicle");
            }
        }

        // Subscribed after the initial values are set; the handler filters for SelectedVehicle in
        // any case.
        PropertyChanged += OnPropertyChanged;

        await base.InitializeAsync(parameters);
    }

    public override void OnNavigatedTo(INavigationParameters parameters)
    {
        _pageBehaviorService.InsertPageCustomBackButtonAction(GoBackCommand.Execute);

        base.OnNavigatedTo(parameters);
    }

    public override void OnNavigatedFrom(INavigationParameters parameters)
    {
        _pageBehaviorService.RemovePageCustomBackButtonAction();

        base.OnNavigatedFrom(parameters);
    }

    private async void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        if (e.PropertyName != nameof(SelectedVehicle))
        {
            return;
        }

        // Trace: with skip off and SetAndReturnCurrentVehicle off, the current vehicle is set and
        // the page stays; with skip off and return on, it is set and the page goes back; with skip
        // on, the page goes back without touching the context.
        if (!_skipSettingCurrentVehicle)
        {
            _applicationContext.CurrentVehicle = _selectedVehicle;
        }

        if (_skipSettingCurrentVehicle || SetAndReturnCurrentVehicle)
        {
            await _veldeRenNavigationService.GoBackAsync(NavigationParametersHelper.BuildParameters(NavigationParametersHelper.ValueIs("SelectedVehicle", _selectedVehicle)));
        }
    }
}
