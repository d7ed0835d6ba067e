/*
 * Payment completion outcome that adds in-progress and notification-sent flags to the shared
 * success and error fields.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.Payments;

[ExcludeFromCodeCoverage]
public class FinishPaymentResult : PaymentResultBase
{
    public bool InProgress { get; set; }

    public bool NotificationSent { get; set; }
}
