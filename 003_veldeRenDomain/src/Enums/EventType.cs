/*
 * Event kinds: a location, journey start and end, and GPS online or offline.
 */
namespace veldeRen.Domain.Enums;

public enum EventType
{
    Location,

    StartJourney,

    EndJourney,

    GpsOnline,

    GpsOffline,
}
