namespace veldeRen.Domain.Enums;

/// <summary>
/// Implicit values 0 to 5; TolledLocalizationDataSending is the default.
/// </summary>
public enum JobTypes
{
    TolledLocalizationDataSending,

    SentLocalizationDataSending,

    StatusRefresh,

    TolledLocalizationEventCreating,

    SentLocalizationEventCreating,

    RideMonitor
}
