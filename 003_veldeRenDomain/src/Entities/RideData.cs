/*
 * Defines a ride data record that is stored in Realm under the name "RideData". The constructor
 * converts the ride data type, service type and target system enums to their integer values,
 * because the persisted columns are plain ints.
 */
using veldeRen.Domain.Base;
using veldeRen.Domain.Enums;
using PropertyChanged;
using Realms;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Entities;

[ExcludeFromCodeCoverage]
[MapTo("RideData")]
public partial class RideData : IEntity, IRealmObject
{
    /// <summary>
    /// The constructor never assigns this primary key, so it stays 0 until the caller sets it.
    /// </summary>
    [PrimaryKey]
    [MapTo("id")]
    [DoNotNotify]
    public long Id { get; set; }

    [MapTo("timestamp")]
    [DoNotNotify]
    public long Timestamp { get; set; }

    [MapTo("typeId")]
    [DoNotNotify]
    public int TypeId { get; set; }

    [MapTo("serviceTypeId")]
    [DoNotNotify]
    public int ServiceTypeId { get; set; }

    [MapTo("payload")]
    [DoNotNotify]
    public string Payload { get; set; }

    [MapTo("withLocation")]
    [DoNotNotify]
    public bool WithLocation { get; set; }

    [MapTo("targetSystem")]
    [DoNotNotify]
    public int TargetSystem { get; set; }

    public RideData(long timestamp, RideDataType rideDataType, ServiceType serviceType, string payload, bool withLocation, TargetSystemType targetSystemType)
    {
        Timestamp = timestamp;
        // Reading the value back means casting the int to RideDataType again; ServiceTypeId and
        // TargetSystem work the same way.
        TypeId = (int)rideDataType;
        ServiceTypeId = (int)serviceType;
        Payload = payload;
        WithLocation = withLocation;
        TargetSystem = (int)targetSystemType;
    }
}
