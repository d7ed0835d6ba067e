/*
 * Realm embedded record pairing a monitored-by-app flag with an optional monitoring id string.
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
public class RealmMonitoringDeviceConfiguration : EmbeddedObject
{
    [MapTo("monitoredByApp")]
    public bool MonitoredByApp { get; set; }

    /// <summary>
    /// Unlike the Required strings elsewhere, this one is nullable, so the schema lets it be
    /// absent.
    /// </summary>
    [MapTo("monitoringOBEId")]
    public string? MonitoringObeId { get; set; }
}
