/*
 * A postal address with coordinates; Country holds an ISO 3166-1 Alpha-2 code.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.Backend.SENT;

[ExcludeFromCodeCoverage]
public class Address
{
    /// <summary>
    /// ISO 3166-1 Alpha-2
    /// </summary>
    public string Country { get; set; }

    public string PostalCode { get; set; }

    public string City { get; set; }

    public string Street { get; set; }

    public string HouseNumber { get; set; }

    /// <summary>
    /// Latitude and Longitude are doubles, so an unset value reads as 0, not as missing.
    /// </summary>
    public double Latitude { get; set; }

    public double Longitude { get; set; }
}
