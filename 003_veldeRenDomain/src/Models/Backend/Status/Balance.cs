/*
 * Account balance in the status data; it has the same fields as BillingAccountBalance, in a
 * different order.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.Backend.Status;

[ExcludeFromCodeCoverage]
public class Balance
{
    public string Priority { get; set; }

    public long UpdateAtTimestamp { get; set; }

    public double Value { get; set; }

    public bool IsInitialized { get; set; }
}
