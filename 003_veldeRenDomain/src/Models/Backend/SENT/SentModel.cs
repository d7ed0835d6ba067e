/*
 * One SENT record: number, status, start and end times, trailer and vehicle data, truck and
 * trailer numbers, and the delivery and loading addresses.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;
using veldeRen.Domain.Converters.Json;

namespace veldeRen.Domain.Models.Backend.SENT;

[ExcludeFromCodeCoverage]
public class SentModel
{
    public string SentNumber { get; set; }

    /// <summary>
    /// System.Text.Json uses UnixTimestampInSecondsJsonConverter for this property instead of its
    /// default DateTimeOffset format. The attribute has no effect under Newtonsoft.Json, which
    /// other models here use.
    /// </summary>
    [JsonConverter(typeof(UnixTimestampInSecondsJsonConverter))]
    public DateTimeOffset StartTimestamp { get; set; }

    /// <summary>
    /// Uses the same converter as StartTimestamp, so both ends of the period are read and written
    /// the same way.
    /// </summary>
    [JsonConverter(typeof(UnixTimestampInSecondsJsonConverter))]
    public DateTimeOffset EndTimestamp { get; set; }

    public string SentStatus { get; set; }

    public SentTrailer Trailer { get; set; }

    public SentVehicle Vehicle { get; set; }

    public string TrailerNumber { get; set; }

    public string TruckNumber { get; set; }

    public Address DeliveryAddress { get; set; }

    public Address LoadingAddress { get; set; }
}
