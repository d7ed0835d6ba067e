/*
 * JSON address shape for ride configuration, used as the base of the loading and delivery address
 * types.
 */
using System.Diagnostics.CodeAnalysis;

using Newtonsoft.Json;

namespace veldeRen.Domain.Models.RideConfiguration;

[ExcludeFromCodeCoverage]
public class AddressBase
{
    [JsonProperty("country")]
    public string Country { get; set; }

    [JsonProperty("postalCode")]
    public string PostalCode { get; set; }

    [JsonProperty("city")]
    public string City { get; set; }

    [JsonProperty("street")]
    public string Street { get; set; }

    [JsonProperty("houseNumber")]
    public string HouseNumber { get; set; }

    /// <summary>
    /// Doubles here, while the old-version and ride history address types keep coordinates as
    /// strings, so moving data between them needs parsing.
    /// </summary>
    [JsonProperty("latitude")]
    public double Latitude { get; set; }

    [JsonProperty("longitude")]
    public double Longitude { get; set; }
}
