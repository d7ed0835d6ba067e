/*
 * Carries a payment's outcome: an optional amount, its status, the billing account, an error title
 * and message, and whether a notification was sent.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Domain.Enums.Payments;

namespace veldeRen.Application.Models.Payments;

/// <summary>
/// What the payment result page shows.
/// </summary>
[ExcludeFromCodeCoverage]
public class PaymentResultParameters
{
    public double? Amount { get; set; }

    public PaymentStatus PaymentStatus { get; set; }

    public BillingAccountDto BillingAccount { get; set; }

    public string ErrorTitle { get; set; }

    public string ErrorMessage { get; set; }

    public bool NotificationSent { get; set; }
}
