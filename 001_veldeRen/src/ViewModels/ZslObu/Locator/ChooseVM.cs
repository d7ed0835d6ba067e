/*
 * Lets the user pick one locator string from a list passed in by the previous page, and sends the
 * choice back together with the vehicle it belongs to. Initialize fills the list, the preselected
 * value and the vehicle from navigation parameters. It then sets _initialized, which arms the
 * SelectedLocator setter to navigate back.
 */
using veldeRen.Classes.Base;
using veldeRen.Domain.Models.Backend.Status;
using veldeRen.Helpers;
using veldeRen.Navigation.Interfaces;
using Prism.Navigation;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.ViewModels.ZslObu.Locator;

public class ChooseVM : VeldeRenBindableBase
{
    public static string NavigationId => "LocatorChoose";

    public override string NavigationIdentifier => NavigationId;

    private readonly IETollNavigationService _veldeRenNavigationService;

    public ChooseVM(IETollNavigationService veldeRenNavigationService)
    {
        _veldeRenNavigationService = veldeRenNavigationService;
        _availableLocators = [];
    }

    private string? _selectedLocator;
    public string? SelectedLocator
    {
        get => _selectedLocator;
        set
        {
            SetProperty(ref _selectedLocator, value);

            // Before Initialize finishes, the preselected value is only stored, so opening the
            // page does not return straight away.
            if (!_initialized)
            {
                return;
            }

            // Clearing the selection to null keeps the page open; the back navigation is started
            // without being awaited.
            if (value != null)
            {
                _ = _veldeRenNavigationService.GoBackAsync(
                NavigationParametersHelper.BuildParameters(
                    NavigationParametersHelper.ValueIs("SelectedLocator", value),
                    NavigationParametersHelper.ValueIs("LocatorsVehicle", LocatorsVehicle)));
            }
        }
    }

    private ObservableCollection<string> _availableLocators;
    public ObservableCollection<string> AvailableLocators
    {
        get { return _availableLocators; }
        set { SetProperty(ref _availableLocators, value); }
    }

    public Domain.Models.Backend.Status.Vehicle LocatorsVehicle { get; set; }


    private bool _initialized;

    public override void Initialize([NotNull] INavigationParameters parameters)
    {
        // parameters is used without a null check, so callers must always pass a collection;
        // absent keys leave the defaults in place.
        if (parameters.ContainsKey("AvailableLocators"))
        {
            AvailableLocators = new ObservableCollection<string>(parameters.GetValue<IList<string>>("AvailableLocators"));
        }
        if (parameters.ContainsKey("SelectedLocator"))
        {
            SelectedLocator = parameters.GetValue<string>("SelectedLocator");
        }
        if (parameters.ContainsKey("LocatorsVehicle"))
        {
            LocatorsVehicle = parameters.GetValue<Domain.Models.Backend.Status.Vehicle>("LocatorsVehicle");
        }

        base.Initialize(parameters);

        _initialized = true;
    }
}
