/*
 * Declares background job control. It configures jobs and their location-sending, event-creating
 * and ride-monitor options, then starts, stops, resets or restarts them by JobTypes.
 */
using System.Threading.Tasks;
using veldeRen.Domain.Enums;
using veldeRen.Domain.Options;

namespace veldeRen.Application.Contracts.Infrastructure;

public interface IJobsService
{
    /// <summary>
    /// statusRefreshOptions is optional and defaults to null.
    /// </summary>
    Task ConfigureJobsAsync(StatusRefreshOptions statusRefreshOptions = null);

    /// <summary>
    /// The combined methods take tolled options first and SENT options second. The Tolled variants
    /// take the tolled options alone.
    /// </summary>
    void ConfigureLocalizationDataSendJob(
        LocalizationDataSendingOptions tolledLocalizationDataSendingOptions,
        LocalizationDataSendingOptions sentLocalizationDataSendingOptions);
    
    void ConfigureTolledLocalizationDataSendJob(LocalizationDataSendingOptions tolledLocalizationDataSendingOptions);

    void ConfigureLocalizationEventCreateJob(
        LocalizationEventCreatingOptions tolledLocalizationEventCreatingOptions,
        LocalizationEventCreatingOptions sentLocalizationEventCreatingOptions);
    
    void ConfigureTolledLocalizationEventCreateJob(LocalizationEventCreatingOptions tolledLocalizationEventCreatingOptions);

    void ConfigureRideMonitorJob(RideMonitorJobOptions rideMonitorJobOptions);

    Task StartJobsAsync(JobTypes jobTypes);

    Task StopJobsAsync(JobTypes jobTypes);

    /// <summary>
    /// Takes one JobTypes value, named in the singular, while start and stop use a plural name.
    /// </summary>
    Task ResetJobAsync(JobTypes jobType);

    Task RestartJobsAsync();
}
