namespace veldeRen.Domain.Enums;

/// <summary>
/// Info is zero and therefore the default value.
/// </summary>
public enum NotificationType
{
    Info,
    Warning,
    Critical,
    VehicleAssigned,
    ConfigurationCompleted,
    DeviceIdAssociation,
    Message,
    Custom,
    RideTermination,
    StateError,

    // Name the app's code uses for Info (same value).
    Information = Info
}
