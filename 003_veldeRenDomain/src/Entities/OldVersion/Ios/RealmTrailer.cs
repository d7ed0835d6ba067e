using System.Diagnostics.CodeAnalysis;
using veldeRen.Domain.Entities.OldVersion.Flutter;
using Realms;

namespace veldeRen.Domain.Entities.OldVersion.Ios;

/// <summary>
/// DTO that represents a Trailer, except when the Ride without Trailer status is set.
/// </summary>
#pragma warning disable 1591
[ExcludeFromCodeCoverage]
public class RealmTrailer : EmbeddedObject
{
    [MapTo("id")] public int Id { get; set; }

    [MapTo("tollCategoryIncreaseFlag")] public bool TollCategoryIncreaseFlag { get; set; }

    [MapTo("alphabet")] public int Alphabet { get; set; }

    /// <summary>
    /// Required makes this column non-nullable in Realm despite the nullable C# type, so null
    /// cannot be stored here.
    /// </summary>
    [MapTo("registrationCountryCode"), Required]
    public string? RegistrationCountryCode { get; set; }

    /// <summary>
    /// The same non-null rule applies to the plate number.
    /// </summary>
    [MapTo("licensePlateNumber"), Required]
    public string? LicensePlateNumber { get; set; }

    public RealmTrailer()
    {
    }
}
#pragma warning restore 1591
