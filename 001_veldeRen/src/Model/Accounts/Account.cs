/*
 * Wraps a billing account; prices are shown only for card-type accounts, never when BillingAccount
 * is null.
 */
using veldeRen.Application.Models;
using veldeRen.Domain.Enums;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Model.Accounts
{
    [ExcludeFromCodeCoverage]
    public class Account
    {
        public BillingAccountDto BillingAccount { get; set; }
        public bool IsPriceVisible => BillingAccount?.Type == BillingAccountType.Card; 
    }
}
