/*
 * Recharge limits as double minimum and maximum amounts, plus a hint list that is assigned only at
 * initialization.
 */
using Newtonsoft.Json;

using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.RideConfiguration;

[ExcludeFromCodeCoverage]
public class Recharge
{
    [JsonProperty("hint")]
    public IList<double> Hint { get; init; }

    [JsonProperty("maxAmount")]
    public double MaxAmount { get; set; }

    [JsonProperty("minAmount")]
    public double MinAmount { get; set; }
}
