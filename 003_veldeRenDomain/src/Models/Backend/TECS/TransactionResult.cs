/*
 * Transaction outcome: a status, the parts of a validation error, and a flag for whether a
 * notification was sent.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.Backend.TECS;

[ExcludeFromCodeCoverage]
public class TransactionResult
{
    public string Status { get; set; }

    public string ValidationErrorHeader { get; set; }

    public string ValidationErrorContent { get; set; }

    public string ValidationError { get; set; }

    /// <summary>
    /// Nullable, so "not reported" stays separate from true and false.
    /// </summary>
    public bool? NotificationSent { get; set; }
}
