/*
 * Sorts billing accounts into prepaid and postpaid lists; both lists are init-only and stay null
 * unless they are set.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.Backend.Accounts;

[ExcludeFromCodeCoverage]
public class BillingAccountsResult
{
    public IList<BillingAccountResult> Prepaid { get; init; }

    public IList<BillingAccountResult> Postpaid { get; init; }
}
