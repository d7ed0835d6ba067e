/*
 * Payment start outcome that adds an address string to the shared result fields.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.Payments;

[ExcludeFromCodeCoverage]
public class StartPaymentResult : PaymentResultBase
{
    public string Address { get; set; }
}
