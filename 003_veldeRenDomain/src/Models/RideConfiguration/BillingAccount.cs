/*
 * Billing account in the ride configuration JSON, joining an alias, numeric id and type with
 * nested balance and recharge objects, which stay null when their keys are absent.
 */
using Newtonsoft.Json;

using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.RideConfiguration;

[ExcludeFromCodeCoverage]
public class BillingAccount
{
    [JsonProperty("alias")]
    public string Alias { get; set; }

    [JsonProperty("balanceInfo")]
    public BalanceInfo BalanceInfo { get; set; }

    [JsonProperty("id")]
    public int Id { get; set; }

    [JsonProperty("recharge")]
    public Recharge Recharge { get; set; }

    [JsonProperty("type")]
    public string Type { get; set; }
}
