/*
 * Pairs a numeric recharge amount with an optional text form that starts out null.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.Payments;

[ExcludeFromCodeCoverage]
public class AccountRechargeValue
{
    public double Value { get; init; }

    public string ValueString { get; set; } = null;
}
