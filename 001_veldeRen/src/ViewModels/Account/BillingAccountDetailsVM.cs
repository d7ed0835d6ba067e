/*
 * Shows one billing account received through navigation and offers commands to open that account's
 * vehicle list or its recharge screen. OnNavigatedTo reads the account from the
 * "BillingAccountDto" parameter, derives a localized type label and a prepaid flag from its Type,
 * and then calls the base. Both commands pass the account they receive to the next page under the
 * same "BillingAccountDto" key, so the target pages read it the same way this page does.
 */
using Components.MAUI.Localization;
using veldeRen.Application.Models;
using veldeRen.Classes.Base;
using veldeRen.Customs;
using veldeRen.Domain.Enums;
using veldeRen.Extensions;
using veldeRen.Helpers;
using veldeRen.Navigation.Interfaces;
using veldeRen.Resources.Localization;
using Prism.Ioc;
using Prism.Navigation;

namespace veldeRen.ViewModels.Account;

public class BillingAccountDetailsVM : VeldeRenBindableBase
{
    private BillingAccountDto _billingAccount;
    private string _accountType;
    private bool _isPrepaid;

    public BillingAccountDto BillingAccount
    {
        get => _billingAccount;
        set => SetProperty(ref _billingAccount, value);
    }

    public bool IsPrepaid
    {
        get => _isPrepaid;
        set => SetProperty(ref _isPrepaid, value);
    }
    
    public string AccountType
    {
        get => _accountType;
        set => SetProperty(ref _accountType, value);
    }

    /// <summary>
    /// As a property initializer, this lambda cannot use instance state, so it resolves the
    /// navigation service from the global container each time the command runs.
    /// </summary>
    public ApplicationCommand<BillingAccountDto> ShowVehicleListCommand { get; set; } = new(async billingAccount =>
        {
            var navigationService = ContainerLocator.Container.Resolve<IETollNavigationService>();
            await navigationService.NavigateAsync("VehicleList",
                NavigationParametersHelper.BuildParameters(
                    NavigationParametersHelper.ValueIs("BillingAccountDto",
                        billingAccount)));
        });

    public ApplicationCommand<BillingAccountDto> ShowRechargeScreenCommand { get; set; } = new(async billingAccount =>
    {
        var navigationService = ContainerLocator.Container.Resolve<IETollNavigationService>();
        await navigationService.NavigateAsync("BillingAccountRecharge",
            NavigationParametersHelper.BuildParameters(
                NavigationParametersHelper.ValueIs("BillingAccountDto",
                    billingAccount)));
    });

    public override void OnNavigatedTo(INavigationParameters parameters)
    {
        // When the key is missing, only IsLoading is cleared and base.OnNavigatedTo is skipped.
        // BillingAccount, AccountType and IsPrepaid keep their previous values, which are null or
        // false on a first visit.
        if (parameters is null || !parameters.ContainsKey("BillingAccountDto"))
        {
            IsLoading = false;
            return;
        }

        BillingAccount =
            parameters.GetValue<BillingAccountDto>("BillingAccountDto");

        // Only Deposit gets the "Prepayment" label; every other Type value gets "Postpaid".
        AccountType = BillingAccount.Type == BillingAccountType.Deposit
            ? LocalizationResourceManager.Instance["Prepayment"].ToString()
            : LocalizationResourceManager.Instance["Postpaid"].ToString();

        // This uses the same Deposit test as the label above, so a Deposit account shows
        // "Prepayment" with IsPrepaid true, and any other account shows "Postpaid" with IsPrepaid
        // false.
        IsPrepaid = BillingAccount.Type == BillingAccountType.Deposit;

        // The base call runs only on the path where an account arrived, after all derived
        // properties are set.
        base.OnNavigatedTo(parameters);
    }
}
