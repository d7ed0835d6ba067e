namespace veldeRen.Domain.Enums;

/// <summary>
/// Prepaid is zero and therefore the default value.
/// </summary>
public enum BillingAccountType
{
    Prepaid,

    Postpaid,
    /// <summary>The backend's name for a postpaid account, read with Enum.TryParse.</summary>
    BalanceBased = Postpaid,
    /// <summary>The app's names for a prepaid (card-topped-up, deposit) account.</summary>
    Card = Prepaid,
    Deposit = Prepaid,
}
