using System.Diagnostics.CodeAnalysis;
using veldeRen.Domain.Models.Backend.Accounts;

namespace veldeRen.Domain.Models.Backend.Status;

/// <summary>
/// Billing account linked to a vehicle, with its balance and top-up limits.
/// </summary>
[ExcludeFromCodeCoverage]
public class VehicleBillingAccount
{
    public long Id { get; set; }

    public string Alias { get; set; }

    /// <summary>
    /// Type of account, can be prepaid or postpaid.
    /// </summary>
    public string Type { get; set; }

    /// <summary>
    /// Null when the response carries no balance.
    /// </summary>
    public Balance BalanceInfo { get; set; }

    public BillingAccountRecharge Recharge { get; set; }
}
