/*
 * Recharge limits for an account: a minimum and a maximum amount, plus a Hint list of amounts that
 * can only be set when the object is created.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.Backend.Accounts;

[ExcludeFromCodeCoverage]
public class BillingAccountRecharge
{
    public double MinAmount { get; set; }

    public double MaxAmount { get; set; }

    public IList<double> Hint { get; init; }
}
