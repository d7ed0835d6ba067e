/*
 * Starts the app with its default backend, goes from the home page to the billing account list,
 * and checks how the list shows two accounts: the group each falls into, its id, name and balance,
 * whether a price is shown, and the vehicle tied to the balance-based account.
 */
using veldeRen.ViewModels.Account;

namespace veldeRen.Tests.App;

/// <summary>
/// Joins the AppHost collection, so it never runs alongside the other app tests that share MAUI and
/// Prism statics.
/// </summary>
[Collection(nameof(AppHost))]
public class AccountsTests
{
    [Fact]
    public async Task The_account_list_groups_prepaid_and_balance_based_accounts_with_their_balances()
    {
        using var host = new AppHost();
        var home = await HomeTests.SetUpToHomeAsync(host);

        home.GoToAccountsCommand.Execute();
        await host.WaitForPageAsync<Views.Account.BillingAccountList>();
        var list = host.ViewModel<BillingAccountListVM>();

        Assert.True(list.IsAnyAccountAvailable);
        // Group 0 must hold the prepaid account and group 1 the balance-based one, each with
        // exactly one account.
        Assert.Equal(2, list.AccountGroups.Count);
        var prepaid = Assert.Single(list.AccountGroups[0]);
        Assert.Equal((9001, "Konto przedpłacone", 150.00), (prepaid.BillingAccount.AccountId, prepaid.BillingAccount.AccountName, (double)prepaid.BillingAccount.Balance.Value));
        Assert.True(prepaid.IsPriceVisible);
        var balanceBased = Assert.Single(list.AccountGroups[1]);
        Assert.Equal(9002, balanceBased.BillingAccount.AccountId);
        Assert.False(balanceBased.IsPriceVisible);
        Assert.Equal("KR5678B", Assert.Single(balanceBased.BillingAccount.Vehicles).LicensePlateNumber);
    }
}
