/*
 * A billing account in the old configuration: id, alias and type as strings, plus its balance and
 * recharge limits.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.OldVersion.RideCoordinatorConfiguration;

[ExcludeFromCodeCoverage]
public class BillingAccount
{
    public string Id { get; set; }

    public string Alias { get; set; }

    public string Type { get; set; }

    public BalanceInfo BalanceInfo { get; set; }

    public Recharge Recharge { get; set; }
}
