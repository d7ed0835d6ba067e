namespace veldeRen.Domain.Enums;

public enum HistoryItemType
{
    /// <summary>
    /// Consecutive hex values 0 to 18, e.g. 0x0000000a is 10 and 0x0000000B is 11; digit case does
    /// not matter.
    /// </summary>
    RideStartTolled = 0x00000000,
    RideEndTolled = 0x00000001,
    RideStartSent = 0x00000002,
    RideEndSent = 0x00000003,
    SentStart = 0x00000004,
    SentEnd = 0x00000005,
    SentCancel = 0x00000006,
    MonitoringDeviceChanged = 0x00000007,
    TrailerWeightExceeded = 0x00000008,
    TrailerWeightNotExceeded = 0x00000009,
    PrePaidTopUp = 0x0000000a,
    BatteryLow = 0x0000000B,
    BatteryGood = 0x0000000C,
    GpsLow = 0x0000000D,
    GpsGood = 0x0000000E,
    InternetLow = 0x0000000F,
    InternetGood = 0x00000010,
    FakeGpsDetected = 0x00000011,
    Unknown = 0x00000012,
    VehicleSelected = 0x00000013,
    BalanceLowInVehicleSelectedOrRideStarted = 0x00000014,
    BalanceLowInRideStoppingForm = 0x00000015,
    /// <summary>
    /// Names RideHistoryService reads the ride boundaries under (same values): a tolled ride runs
    /// from Created to EndedByTransfer, a SENT ride from TransferInStarted to EndedByCancel, and
    /// SuccessfullySent to SendingFailed is the range of the SENT-specific items.
    /// </summary>
    Created = RideStartTolled,
    TransferInStarted = RideStartSent,
    EndedByCancel = RideEndSent,
    EndedByTransfer = RideEndTolled,
    SuccessfullySent = SentStart,
    SendingFailed = SentCancel,

    // Names the app's ride history screen uses for the items above (same values).
    TollStartedEvent = RideStartTolled,
    TollCompletedEvent = RideEndTolled,
    TollStartedRequestSentEvent = RideStartSent,
    TollCompletedRequestSentEvent = RideEndSent,
    SentApplicationStartEvent = SentStart,
    SentApplicationCompletionEvent = SentEnd,
    SentApplicationCancelEvent = SentCancel,
    TrailerWeightExceededProblem = TrailerWeightExceeded,
    BatteryStatusWarningEvent = BatteryLow,
    BatteryStatusNormalEvent = BatteryGood,
    GPSStatusProblemEvent = GpsLow,
    GPSStatusNormalEvent = GpsGood,
    InternetStatusProblemEvent = InternetLow,
    InternetStatusNormalEvent = InternetGood,
    FakeGPSDetectedEvent = FakeGpsDetected,

    // An item of its own.
    UserHasWLCCard = 0x0000001C,
}
