namespace veldeRen.Domain.Enums;

/// <summary>
/// Prepaid is zero and therefore the default value.
/// </summary>
public enum BillingAccountType
{
    Prepaid,

    Postpaid,
}
