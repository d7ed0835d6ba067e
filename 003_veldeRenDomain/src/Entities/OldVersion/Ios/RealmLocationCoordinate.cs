/*
 * Realm embedded record for a latitude and longitude pair, persisted as doubles under the mapped
 * names.
 */
using System.Buffers;
using System.Diagnostics.CodeAnalysis;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Options;
using MongoDB.Bson.Serialization.Serializers;
using Realms;
using Realms.Weaving;
#nullable enable

namespace veldeRen.Domain.Entities.OldVersion.Ios;

[ExcludeFromCodeCoverage]
public class RealmLocationCoordinate : EmbeddedObject
{
    /// <summary>
    /// Neither value is nullable, so an unset coordinate reads as 0.
    /// </summary>
    [MapTo("latitude")]
    public double Latitude { get; set; }

    [MapTo("longitude")]
    public double Longitude { get; set; }
}
