/*
 * Balance snapshot of a billing account: a numeric value, a priority string, an update timestamp
 * and a flag showing whether the balance is initialized.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.Backend.Accounts;

[ExcludeFromCodeCoverage]
public class BillingAccountBalance
{
    public double Value { get; set; }

    public string Priority { get; set; }

    public long UpdateAtTimestamp { get; set; }

    public bool IsInitialized { get; set; }
}
