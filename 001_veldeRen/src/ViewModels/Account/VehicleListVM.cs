/*
 * Lists the vehicles of a billing account received when the page is initialized, and opens a
 * details page for a chosen vehicle. The account arrives under the "BillingAccountDto" key.
 * Missing parameters end Initialize early and skip the base call. The command receives the
 * selected vehicle and navigates to VehicleDetails with it.
 */
using veldeRen.Application.Models;
using veldeRen.Classes.Base;
using veldeRen.Customs;
using veldeRen.Domain.Enums.Common;
using veldeRen.Helpers;
using veldeRen.Navigation.Interfaces;
using Prism.Common;
using Prism.Navigation;

namespace veldeRen.ViewModels.Account;

public class VehicleListVM : VeldeRenBindableBase
{
    private BillingAccountDto _billingAccount;

    public BillingAccountDto BillingAccount
    {
        get => _billingAccount;
        set
        {
            SetProperty(ref _billingAccount, value);
        }
    }

    public ApplicationCommand<BillingAccountVehicleDto> ShowVehicleDetailsCommand { get; set; }

    public VehicleListVM(IETollNavigationService navigationService)
    {
        // The details page reads the vehicle under the "BillingAccountVehicleDto" key.
        ShowVehicleDetailsCommand = new ApplicationCommand<BillingAccountVehicleDto>(async vehicle =>
            await navigationService.NavigateAsync("VehicleDetails", NavigationParametersHelper.BuildParameters(
                NavigationParametersHelper.ValueIs("BillingAccountVehicleDto", vehicle))));
    }

    public override void Initialize(INavigationParameters parameters)
    {
        // Null parameters or a missing key leave BillingAccount unchanged and skip base
        // initialization.
        if (parameters is null || !parameters.ContainsKey("BillingAccountDto"))
        {
            return;
        }

        BillingAccount = parameters.GetValue<BillingAccountDto>("BillingAccountDto");
        base.Initialize(parameters);
    }
}
