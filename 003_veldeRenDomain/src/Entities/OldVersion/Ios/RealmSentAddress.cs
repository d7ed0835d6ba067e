/*
 * Embedded Realm object for a postal address and its coordinates, stored only inside a parent
 * object.
 */
#nullable enable
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Entities.OldVersion.Ios;

/// <summary>
/// The class-level MapTo sets the stored schema name, which spells SENT in capitals, unlike the
/// class name.
/// </summary>
[ExcludeFromCodeCoverage]
[Realms.MapTo("RealmSENTAddress")]
public class RealmSentAddress : Realms.EmbeddedObject
{
    /// <summary>
    /// Each of the five address strings is Required, so none can be stored as null.
    /// </summary>
    [Realms.Required]
    [Realms.MapTo("country")]
    public string Country { get; set; } = null!;

    [Realms.Required]
    [Realms.MapTo("postalCode")]
    public string PostalCode { get; set; } = null!;

    [Realms.Required]
    [Realms.MapTo("city")]
    public string City { get; set; } = null!;

    [Realms.Required]
    [Realms.MapTo("street")]
    public string Street { get; set; } = null!;

    [Realms.Required]
    [Realms.MapTo("houseNumber")]
    public string HouseNumber { get; set; } = null!;

    /// <summary>
    /// Longitude and latitude are plain doubles, so they default to 0 when not set.
    /// </summary>
    [Realms.MapTo("longitude")]
    public double Longitude { get; set; }

    [Realms.MapTo("latitude")]
    public double Latitude { get; set; }
}
