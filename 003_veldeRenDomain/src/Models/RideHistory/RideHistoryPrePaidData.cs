/*
 * Prepaid account snapshot in which both the amount with currency and the initialized flag are
 * held as strings.
 */
using Newtonsoft.Json;

using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.RideHistory;

[ExcludeFromCodeCoverage]
public class RideHistoryPrePaidData
{
    [JsonProperty("amountAndCurrency")]
    public string AmountAndCurrency { get; set; }

    [JsonProperty("isInitialized")]
    public string IsInitialized { get; set; }
}
