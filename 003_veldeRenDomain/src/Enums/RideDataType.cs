/*
 * Kinds of ride data record, from locations to weight category changes.
 */
namespace veldeRen.Domain.Enums;

public enum RideDataType
{
    Location,
    Start,
    End,
    GpsOnline,
    GpsOffline,
    GpsLow,
    FakeGpsDetected,
    WeightCategoryIncreaseOn,
    WeightCategoryIncreaseOff
}
