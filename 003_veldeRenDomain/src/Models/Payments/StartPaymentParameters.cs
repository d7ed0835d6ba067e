/*
 * Input for starting a payment: billing account id, double amount, return URL and an offset-aware
 * date.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.Payments;

[ExcludeFromCodeCoverage]
public class StartPaymentParameters
{
    public long BillingAccountId { get; set; }

    public double Amount { get; set; }

    public string ReturnUrl { get; set; }

    public DateTimeOffset Date { get; set; }
}
