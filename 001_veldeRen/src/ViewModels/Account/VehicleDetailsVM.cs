/*
 * Shows one billing-account vehicle that is passed in through navigation. If the parameters are
 * missing or lack the vehicle key, the method returns early, so the base OnNavigatedTo call is
 * skipped and earlier details stay in place.
 */
using veldeRen.Application.Models;
using veldeRen.Classes.Base;
using Prism.Common;
using Prism.Navigation;

namespace veldeRen.ViewModels.Account;

public class VehicleDetailsVM : VeldeRenBindableBase
{
    private BillingAccountVehicleDto _vehicleDetails;

    public BillingAccountVehicleDto VehicleDetails
    {
        get => _vehicleDetails;
        set
        {
            SetProperty(ref _vehicleDetails, value);
        }
    }

    public override void OnNavigatedTo(INavigationParameters parameters)
    {
        if (parameters is null || !parameters.ContainsKey("BillingAccountVehicleDto"))
        {
            return;
        }

        VehicleDetails = parameters.GetValue<BillingAccountVehicleDto>("BillingAccountVehicleDto");
        base.OnNavigatedTo(parameters);
    }
}
