/*
 * Account summary in ride history, with balance state and value stored as strings, unlike the
 * typed fields of BalanceInfo.
 */
using Newtonsoft.Json;

using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.RideHistory;

[ExcludeFromCodeCoverage]
public class AccountInfo
{
    [JsonProperty("balanceIsInitialized")]
    public string BalanceIsInitialized { get; set; }

    [JsonProperty("balanceValue")]
    public string BalanceValue { get; set; }

    [JsonProperty("type")]
    public string Type { get; set; }
}
