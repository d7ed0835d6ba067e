namespace veldeRen.Domain.Enums;

/// <summary>
/// Implicit values 0 to 4; inserting a member renumbers those after it.
/// </summary>
public enum BackendInitializationStatus
{
    Unregistered,

    Registered,

    Authenticated,

    FirebaseIdSet,

    StatusSet,

    // Connected to the API: the last step of initialization is done.
    ApiConnected = StatusSet
}
