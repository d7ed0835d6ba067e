/*
 * Billing accounts in two lists, prepaid and postpaid, each of BillingAccountDto.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Application.Models;

[ExcludeFromCodeCoverage]
public class BillingAccountsDto
{
    public IList<BillingAccountDto> Prepaid { get; set; }

    public IList<BillingAccountDto> Postpaid { get; set; }
}
