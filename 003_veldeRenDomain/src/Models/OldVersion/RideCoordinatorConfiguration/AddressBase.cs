/*
 * Newtonsoft.Json shape of an address in the older ride coordinator configuration, mapping
 * camel-case JSON keys to properties.
 */
using System.Diagnostics.CodeAnalysis;

using Newtonsoft.Json;

namespace veldeRen.Domain.Models.OldVersion.RideCoordinatorConfiguration;

[ExcludeFromCodeCoverage]
public class AddressBase
{
    [JsonProperty("city")]
    public string City { get; set; }

    [JsonProperty("country")]
    public string Country { get; set; }

    [JsonProperty("houseNumber")]
    public string HouseNumber { get; set; }

    /// <summary>
    /// Coordinates are strings here, unlike the double latitude and longitude in the
    /// RideConfiguration address, so numeric use needs parsing.
    /// </summary>
    [JsonProperty("latitude")]
    public string Latitude { get; set; }

    [JsonProperty("longitude")]
    public string Longitude { get; set; }

    [JsonProperty("postalCode")]
    public string PostalCode { get; set; }

    [JsonProperty("street")]
    public string Street { get; set; }
}
