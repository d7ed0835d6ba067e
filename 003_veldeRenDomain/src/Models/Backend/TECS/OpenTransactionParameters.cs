/*
 * Request to open a payment transaction for a billing account: amount as a string, return URL and
 * an optional date.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.Backend.TECS;

[ExcludeFromCodeCoverage]
public class OpenTransactionParameters
{
    public long BillingAccountId { get; set; }

    public string Amount { get; set; }

    public string ReturnUrl { get; set; }

    /// <summary>
    /// Nullable, so leaving the date out is a valid state.
    /// </summary>
    public DateTimeOffset? Date { get; set; }
}
