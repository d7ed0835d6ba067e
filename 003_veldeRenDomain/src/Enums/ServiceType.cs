/*
 * Service request kinds, valued in declared order from Default at 0 to WeightCategoryIncreaseOff
 * at 10, each tagged with its JSON string.
 */
using veldeRen.Domain.Attributes;

namespace veldeRen.Domain.Enums;

public enum ServiceType
{
    /// <summary>
    /// ServiceTypeConverter matches these names exactly, so "changetrackingdevice" must stay
    /// lowercase; Default serializes as "draranex".
    /// </summary>
    [ServiceTypeJsonValue("draranex")]
    Default,

    /// <summary>
    /// The converter matches only the tag string, so renaming a member keeps its JSON form, while
    /// two equal strings would make reading ambiguous.
    /// </summary>
    [ServiceTypeJsonValue("activateVehicle")]
    ActivateVehicle,

    [ServiceTypeJsonValue("startSent")]
    StartSent,

    [ServiceTypeJsonValue("stopSent")]
    StopSent,

    [ServiceTypeJsonValue("cancelSent")]
    CancelSent,

    [ServiceTypeJsonValue("changetrackingdevice")]
    ChangeDevice,

    [ServiceTypeJsonValue("applicationResume")]
    ApplicationResume,

    [ServiceTypeJsonValue("gpsLow")]
    GpsLow,

    [ServiceTypeJsonValue("fakeGpsDetected")]
    FakeGpsDetected,

    [ServiceTypeJsonValue("weightCategoryIncreaseOn")]
    WeightCategoryIncreaseOn,

    [ServiceTypeJsonValue("weightCategoryIncreaseOff")]
    WeightCategoryIncreaseOff
}
