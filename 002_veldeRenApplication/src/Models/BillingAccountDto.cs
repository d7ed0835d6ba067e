using System.Diagnostics.CodeAnalysis;
using veldeRen.Domain.Enums;

namespace veldeRen.Application.Models;

/// <summary>
/// Type is null when the backend's type is none of BillingAccountType.
/// </summary>
[ExcludeFromCodeCoverage]
public class BillingAccountDto
{
    public BillingAccountType? Type { get; set; }

    public long AccountId { get; set; }

    public string AccountName { get; set; }

    public BillingAccountBalanceDto Balance { get; set; }

    public BillingAccountRechargeDto Recharge { get; set; }

    public IList<BillingAccountVehicleDto> Vehicles { get; set; }
}
