/*
 * One billing account with its id, name, balance, recharge limits and vehicles. It nests
 * BillingAccountBalance, BillingAccountRecharge and BillingAccountVehicle.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.Backend.Accounts;

[ExcludeFromCodeCoverage]
public class BillingAccountResult
{
    public long AccountId { get; set; }

    public string AccountName { get; set; }

    public BillingAccountBalance Balance { get; set; }

    public BillingAccountRecharge Recharge { get; set; }

    /// <summary>
    /// Init-only with no default, so the list stays null unless it is given when the object is
    /// created.
    /// </summary>
    public IList<BillingAccountVehicle> Vehicles { get; init; }
}
