/*
 * Links to the regulations in each language. Newtonsoft.Json maps the JSON keys PL, EN, DE, UA and
 * RU to the Uri properties.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;

namespace veldeRen.Domain.Models.Common;

[ExcludeFromCodeCoverage]
public class RegulationUrls
{
    /// <summary>
    /// Each value is read as a Uri, so the JSON string must be a URI that Uri can parse.
    /// </summary>
    [JsonProperty("PL")] public Uri PlRegulationUrl { get; set; }

    [JsonProperty("EN")] public Uri EnRegulationUrl { get; set; }

    [JsonProperty("DE")] public Uri DeRegulationUrl { get; set; }

    [JsonProperty("UA")] public Uri UaRegulationUrl { get; set; }

    [JsonProperty("RU")] public Uri RuRegulationUrl { get; set; }
}
