/*
 * Holds the trailer plate under the key "licencePlateNumber", spelled differently from
 * "licensePlateNumber" used elsewhere.
 */
using System.Diagnostics.CodeAnalysis;

using Newtonsoft.Json;

namespace veldeRen.Domain.Models.RideConfiguration;

[ExcludeFromCodeCoverage]
public class Trailer
{
    [JsonProperty("licencePlateNumber")]
    public string LicencePlateNumber { get; set; }
}
