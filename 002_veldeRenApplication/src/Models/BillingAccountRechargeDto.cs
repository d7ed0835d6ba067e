/*
 * Recharge limits of a billing account: the lowest and highest amount and a list of hint amounts.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Application.Models;

[ExcludeFromCodeCoverage]
public class BillingAccountRechargeDto
{
    public double MinAmount { get; set; }

    public double MaxAmount { get; set; }

    public IList<double> Hint { get; set; }
}
