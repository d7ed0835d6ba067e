namespace veldeRen.Domain.Enums;
/// <summary>
/// Bit flags: a group value starts, stops or resets each job it holds.
/// </summary>
[Flags]
public enum JobTypes
{
    TolledLocalizationDataSending = 1,
    SentLocalizationDataSending = 2,
    StatusRefresh = 4,
    TolledLocalizationEventCreating = 8,
    SentLocalizationEventCreating = 16,
    RideMonitor = 32,
    TolledJourneyGroup = TolledLocalizationEventCreating,
    SentJourneyGroup = SentLocalizationEventCreating,
    TolledDataSendGroup = TolledLocalizationDataSending,
    SentDataSendGroup = SentLocalizationDataSending,
    DataSendGroup = StatusRefresh | TolledLocalizationDataSending | SentLocalizationDataSending,
    Foreground = StatusRefresh
}
