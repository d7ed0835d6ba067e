/*
 * Turns the BillingAccountsDto passed under the "BillingAccounts" key into grouped lists for
 * display, and offers commands that open the details or recharge page for a selected account.
 * Initialize decides whether any prepaid or postpaid account exists and sets two flags that are
 * always opposites. When accounts exist, it builds up to two groups, Prepaid first and then
 * Postpaid, wrapping each DTO in an Account. Both commands pass the chosen DTO to the next page
 * under the "BillingAccountDto" key.
 */
using System.Collections.Generic;
using Components.MAUI.Localization;
using veldeRen.Model.Accounts;
using veldeRen.Application.Models;
using veldeRen.Classes.Base;
using veldeRen.Customs;
using veldeRen.Extensions;
using veldeRen.Helpers;
using veldeRen.Navigation.Interfaces;
using Prism.Navigation;

namespace veldeRen.ViewModels.Account;

public class BillingAccountListVM : VeldeRenBindableBase
{
    /// <summary>
    /// Initialize reads the accounts under this key; it is static so the key can be read without an
    /// instance.
    /// </summary>
    public static string BillingAccountsNavigationParameter => "BillingAccounts";

    public ApplicationCommand<BillingAccountDto> ShowBillingAccountDetailsCommand { get; set; }

    public ApplicationCommand<BillingAccountDto> RechargeCommand { get; set; }

    /// <summary>
    /// This starts as the empty list created at declaration and is replaced only when Initialize
    /// builds at least one group. Otherwise it keeps its current value.
    /// </summary>
    public IList<AccountGroup> AccountGroups
    {
        get => _accountGroups;
        set => SetProperty(ref _accountGroups, value);
    }
    /// <summary>
    /// This flag is always the negation of IsAnyAccountAvailable; both are set together in
    /// Initialize.
    /// </summary>
    private bool _isAccountListEmpty;
    
    public bool IsAccountListEmpty
    {
        get => _isAccountListEmpty;
        set => SetProperty(ref _isAccountListEmpty, value);
    }
    
    private bool _isAnyAccountAvailable;

    public bool IsAnyAccountAvailable
    {
        get => _isAnyAccountAvailable;
        set => SetProperty(ref _isAnyAccountAvailable, value);
    }
    
    private IList<AccountGroup> _accountGroups = new List<AccountGroup>();

    public BillingAccountListVM(IETollNavigationService navigationService)
    {
        // The commands capture the injected navigation service in their closures instead of
        // storing it in a field.
        ShowBillingAccountDetailsCommand = new ApplicationCommand<BillingAccountDto>(async billingAccount =>
        {
            await navigationService.NavigateAsync("BillingAccountDetails",
                NavigationParametersHelper.BuildParameters(
                    NavigationParametersHelper.ValueIs("BillingAccountDto",
                        billingAccount)));
        });
        
        RechargeCommand = new ApplicationCommand<BillingAccountDto>(async account =>
        {
            await navigationService.NavigateAsync("BillingAccountRecharge", NavigationParametersHelper.BuildParameters(
                NavigationParametersHelper.ValueIs("BillingAccountDto", account)));
        });
    }

    public override void Initialize([NotNull] INavigationParameters parameters)
    {
        var accounts = parameters.GetValue<BillingAccountsDto>(BillingAccountsNavigationParameter);

        // A null DTO, or Prepaid and Postpaid that are both null or empty, gives false before any
        // list member is read. For example, an empty Prepaid and a Postpaid with two entries gives
        // true.
        IsAnyAccountAvailable = accounts != null &&
            ((accounts.Prepaid != null && accounts.Prepaid.Any()) ||
             (accounts.Postpaid != null && accounts.Postpaid.Any()));

        IsAccountListEmpty = !IsAnyAccountAvailable;

        if (IsAnyAccountAvailable)
        {
            var groups = new List<AccountGroup>();

            // Each side is checked again because one non-empty side can make IsAnyAccountAvailable
            // true while the other side is null or empty. In the example above, only a Postpaid
            // group holding two Account items is built.
            if (accounts.Prepaid?.Any() == true)
            {
                groups.Add(new AccountGroup(LocalizationResourceManager.Instance["Prepaid"].ToString(), accounts.Prepaid.Select(dto => new veldeRen.Model.Accounts.Account{BillingAccount = dto})));
            }

            if (accounts.Postpaid?.Any() == true)
            {
                groups.Add(new AccountGroup(LocalizationResourceManager.Instance["Postpaid"].ToString(), accounts.Postpaid.Select(dto => new veldeRen.Model.Accounts.Account{BillingAccount = dto})));
            }

            // If no group was added, AccountGroups is left unchanged.
            if (groups.Count != 0)
            {
                AccountGroups = groups;
            }
        }

        // The base runs on every path, whether or not any accounts were found.
        base.Initialize(parameters);
    }
}
