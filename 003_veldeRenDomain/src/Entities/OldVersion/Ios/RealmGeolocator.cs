/*
 * Realm embedded record holding two strings that must not be null, stored under the names given by
 * MapTo.
 */
using System.Diagnostics.CodeAnalysis;
using Realms;
#nullable enable

namespace veldeRen.Domain.Entities.OldVersion.Ios;

[ExcludeFromCodeCoverage]
public class RealmGeolocator : EmbeddedObject
{
    [Required]
    [MapTo("number")]
    public string Number { get; set; }

    [Required]
    [MapTo("obeType")]
    public string ObeType { get; set; }
}
