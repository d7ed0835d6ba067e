/*
 * Balance of a billing account: amount, initialized flag, priority text and the time of its last
 * update.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Application.Models;

[ExcludeFromCodeCoverage]
public class BillingAccountBalanceDto
{
    public double Value { get; set; }

    public bool IsInitialized { get; set; }

    public string Priority { get; set; }

    public DateTimeOffset UpdateAtTimestamp { get; set; }
}
