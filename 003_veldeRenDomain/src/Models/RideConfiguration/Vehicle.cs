/*
 * Vehicle record in the ride configuration JSON, carrying its billing account, identification,
 * category and emission data, and several boolean flags.
 */
using Newtonsoft.Json;

using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.RideConfiguration;

[ExcludeFromCodeCoverage]
public class Vehicle
{
    [JsonProperty("billingAccount")]
    public BillingAccount BillingAccount { get; set; }

    [JsonProperty("brand")]
    public string Brand { get; set; }

    [JsonProperty("categoryCanBeIncreased")]
    public bool CategoryCanBeIncreased { get; set; }

    /// <summary>
    /// Category and weightCategory are plain ints that default to 0 when absent, so 0 cannot be
    /// told apart from a missing value.
    /// </summary>
    [JsonProperty("category")]
    public int Category { get; set; }

    [JsonProperty("emissionClass")]
    public string EmissionClass { get; set; }

    [JsonProperty("id")]
    public int Id { get; set; }

    [JsonProperty("licensePlateNumber")]
    public string LicensePlateNumber { get; set; }

    [JsonProperty("lowTopUpFlag")]
    public bool LowTopUpFlag { get; set; }

    [JsonProperty("model")]
    public string Model { get; set; }

    [JsonProperty("tollCategoryIncreaseFlag")]
    public bool TollCategoryIncreaseFlag { get; set; }

    /// <summary>
    /// Assigned only at initialization and stays null when the JSON omits the key.
    /// </summary>
    [JsonProperty("zslBusinessIdList")]
    public IList<string> ZslBusinessIdList { get; init; }

    [JsonProperty("zslIsPrimaryGeolocator")]
    public bool ZslIsPrimaryGeolocator { get; set; }

    [JsonProperty("weightCategory")]
    public int WeightCategory { get; set; }

    /// <summary>
    /// Nullable, so a missing co2EmissionClass stays null instead of becoming 0 as the other int
    /// fields do.
    /// </summary>
    [JsonProperty("co2EmissionClass")]
    public int? Co2EmissionClass { get; set; }
}
