/*
 * Common result fields for payment operations: a success flag plus error code, title and message.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.Payments;

[ExcludeFromCodeCoverage]
public abstract class PaymentResultBase
{
    public bool Success { get; set; }

    public string ErrorCode { get; set; }

    public string ErrorTitle { get; set; }

    public string ErrorMessage { get; set; }
}
