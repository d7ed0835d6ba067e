/*
 * JSON address shape for ride history, used as the base of its loading and delivery address types.
 * Latitude and longitude are kept as strings, so numeric use requires parsing.
 */
using Newtonsoft.Json;

using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.RideHistory;

[ExcludeFromCodeCoverage]
public class AddressBase
{
    [JsonProperty("city")]
    public string City { get; set; }

    [JsonProperty("country")]
    public string Country { get; set; }

    [JsonProperty("houseNumber")]
    public string HouseNumber { get; set; }

    [JsonProperty("latitude")]
    public string Latitude { get; set; }

    [JsonProperty("longitude")]
    public string Longitude { get; set; }

    [JsonProperty("postalCode")]
    public string PostalCode { get; set; }

    [JsonProperty("street")]
    public string Street { get; set; }
}
