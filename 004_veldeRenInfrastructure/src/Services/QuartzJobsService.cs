/*
 * Runs recurring background work on a Quartz scheduler: location data sending and location event
 * creation, each in a tolled and a sent variant, plus a ride monitor and a status refresh.
 * ConfigureJobsAsync must run first, because it replaces any earlier scheduler with a freshly
 * started one that the start, stop, reset and restart methods use. The Configure methods store
 * options and build job details in fields. StartJobsAsync then pairs each configured detail with a
 * repeat-forever trigger whose data map carries the services the job uses. StopJobsAsync deletes
 * jobs, ResetJobAsync deletes and reschedules them, and RestartJobsAsync rebuilds every scheduled
 * job from its name.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Helpers;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.Contracts.Providers;
using veldeRen.Application.Contracts.Wrappers;
using veldeRen.Domain.Enums;
using veldeRen.Domain.Options;
using veldeRen.Infrastructure.Jobs;
using Quartz;
using Quartz.Impl;
using Quartz.Impl.Matchers;

namespace veldeRen.Infrastructure.Services {
	[ExcludeFromCodeCoverage]
	public class QuartzJobsService : IJobsService {
		#region Dependencies
		private readonly ILocalizationDataSendService _localizationDataSendService;
		private readonly IExecutionWrapper _executionWrapper;
		private readonly IBackendCommunicationHelper _backendCommunicationHelper;
		private readonly IRideEventsService _rideEventsService;
		private readonly ISentService _sentService;
		private readonly ILastLocationProvider _lastLocationProvider;
		private readonly ILoggingService _loggingService;
		private readonly IIocContainerProvider _iocContainerProvider;
		private readonly IGpsProvider _gpsProvider;
		private readonly IRemoteSettingsService _remoteSettingsService;

		#endregion

		#region Fields
		/// <summary>
		/// Null until ConfigureJobsAsync runs; the members that dereference it with ! assume that
		/// call came first.
		/// </summary>
		private IScheduler? _scheduler;
		/// <summary>
		/// Options are kept next to the job details because triggers take their identities and
		/// intervals from them at scheduling time; a job type is scheduled only when both its
		/// detail and its options are set.
		/// </summary>
		private LocalizationDataSendingOptions? _tolledLocalizationDataSendingOptions;
		private LocalizationDataSendingOptions? _sentLocalizationDataSendingOptions;
		private StatusRefreshOptions? _statusRefreshOptions;
		private LocalizationEventCreatingOptions? _tolledLocalizationEventCreatingOptions;
		private LocalizationEventCreatingOptions? _sentLocalizationEventCreatingOptions;
		private RideMonitorJobOptions? _rideMonitorJobOptions;

		/// <summary>
		/// Built by the Configure methods but registered with the scheduler only when a trigger is
		/// scheduled; their keys come from the option identities, which ResetJobAsync and
		/// RestartJobsAsync rely on.
		/// </summary>
		private IJobDetail? _tolledLocationDataSendingJob;
		private IJobDetail? _sentLocationDataSendingJob;
		private IJobDetail? _statusRefreshJob;
		private IJobDetail? _tolledLocationEventCreateJob;
		private IJobDetail? _sentLocationEventCreateJob;
		private IJobDetail? _rideMonitorJob;
		#endregion

		public QuartzJobsService(ILocalizationDataSendService localizationDataSendService,
			IExecutionWrapper executionWrapper,
			IBackendCommunicationHelper backendCommunicationHelper,
			IRideEventsService rideEventsService,
			ISentService sentService,
			ILastLocationProvider lastLocationProvider,
			ILoggingService loggingService,
			IIocContainerProvider iocContainerProvider,
			IGpsProvider gpsProvider,
			IRemoteSettingsService remoteSettingsService) {
			_localizationDataSendService = localizationDataSendService;
			_executionWrapper = executionWrapper;
			_backendCommunicationHelper = backendCommunicationHelper;
			_rideEventsService = rideEventsService;
			_sentService = sentService;
			_lastLocationProvider = lastLocationProvider;
			_loggingService = loggingService;
			_iocContainerProvider = iocContainerProvider;
			_gpsProvider = gpsProvider;
			_remoteSettingsService = remoteSettingsService;
		}

		#region Configuration
		public async Task ConfigureJobsAsync(StatusRefreshOptions? statusRefreshOptions = null) {
			// Stored even when null; with null options, a later status refresh start throws
			// JobNotConfiguredException and a status refresh reset is skipped.
			_statusRefreshOptions = statusRefreshOptions;

			var schedulerFactory = new StdSchedulerFactory();

			// Any earlier scheduler is shut down before a new one is obtained and started, so its
			// triggers stop firing and jobs have to be started again through StartJobsAsync.
			if (_scheduler != null) {
				await _scheduler.Shutdown();
			}
			_scheduler = await schedulerFactory.GetScheduler();
			await _scheduler.Start();

			//Refresh job
			if (statusRefreshOptions != null) {
				// Only the presence of this detail is checked later; ScheduleStatusRefreshJob
				// builds its own detail with the same identity each time it schedules.
				_statusRefreshJob = JobBuilder.Create<StatusRefreshJob>()
					.WithIdentity(_statusRefreshOptions!.JobIdentity)
					.Build();
			}
		}

		public void ConfigureLocalizationDataSendJob(LocalizationDataSendingOptions tolledLocalizationDataSendingOptions,
			LocalizationDataSendingOptions? sentLocalizationDataSendingOptions) {

			// The tolled options are required here, while the sent ones may be null.
			ConfigureTolledLocalizationDataSendJob(tolledLocalizationDataSendingOptions);

			// Null clears the sent options but keeps any detail from an earlier call, so starting
			// the sent job is then skipped while StopJobsAsync can still delete it.
			_sentLocalizationDataSendingOptions = sentLocalizationDataSendingOptions;
			if (_sentLocalizationDataSendingOptions != null) {
				_sentLocationDataSendingJob = JobBuilder.Create<LocalizationDataSendJob>()
					.WithIdentity(_sentLocalizationDataSendingOptions.LocalizationSendJobIdentity).Build();
			}
		}

		public void ConfigureTolledLocalizationDataSendJob(LocalizationDataSendingOptions tolledLocalizationDataSendingOptions) {
			_tolledLocalizationDataSendingOptions = tolledLocalizationDataSendingOptions;
			// A null argument stores null options and keeps any earlier detail, which makes later
			// starts of this job skip it.
			if (_tolledLocalizationDataSendingOptions != null) {
				_tolledLocationDataSendingJob = JobBuilder.Create<LocalizationDataSendJob>()
					.WithIdentity(_tolledLocalizationDataSendingOptions.LocalizationSendJobIdentity)
					.Build();
			}
		}

		public void ConfigureLocalizationEventCreateJob(LocalizationEventCreatingOptions tolledLocalizationEventCreatingOptions,
			LocalizationEventCreatingOptions? sentLocalizationEventCreatingOptions) {
			ConfigureTolledLocalizationEventCreateJob(tolledLocalizationEventCreatingOptions);

			// As with data sending, null options make StartJobsAsync skip the sent event job but
			// leave any earlier detail for StopJobsAsync.
			_sentLocalizationEventCreatingOptions = sentLocalizationEventCreatingOptions;
			if (_sentLocalizationEventCreatingOptions != null) {
				_sentLocationEventCreateJob = JobBuilder.Create<LocalizationEventCreateJob>()
					.WithIdentity(_sentLocalizationEventCreatingOptions.LocalizationEventCreateJobIdentity).Build();
			}
		}

		public void ConfigureTolledLocalizationEventCreateJob(LocalizationEventCreatingOptions tolledLocalizationEventCreatingOptions) {
			_tolledLocalizationEventCreatingOptions = tolledLocalizationEventCreatingOptions;
			if (_tolledLocalizationEventCreatingOptions != null) {
				_tolledLocationEventCreateJob = JobBuilder.Create<LocalizationEventCreateJob>()
					.WithIdentity(_tolledLocalizationEventCreatingOptions.LocalizationEventCreateJobIdentity)
					.Build();
			}
		}

		public void ConfigureRideMonitorJob(RideMonitorJobOptions rideMonitorJobOptions) {
			_rideMonitorJobOptions = rideMonitorJobOptions;
			// Only the detail is built here; the trigger and the ride service it carries are
			// created in StartJobsAsync.
			if (_rideMonitorJobOptions != null) {
				_rideMonitorJob = JobBuilder.Create<RideMonitorJob>()
					.WithIdentity(_rideMonitorJobOptions.JobIdentity)
					.Build();
			}
		}
		#endregion

		/// <summary>
		/// Each call handles every job type the flags hold, and a type whose detail or options are
		/// not configured is silently skipped.
		/// </summary>
		public async Task StartJobsAsync(JobTypes jobTypes) {
			// An ObjectAlreadyExistsException from any step ends the call at that step and is only
			// logged, so job types handled later in this method are not scheduled in that call;
			// other exceptions, such as missing status refresh configuration, propagate.
			try {
				// Data sending jobs go through the helpers that ResetJobAsync also uses; they skip
				// a job that is already scheduled.
				if (jobTypes.HasFlag(JobTypes.TolledLocalizationDataSending)) {
					await ScheduleTolledLocalizationDataSendJob();
				}

				if (jobTypes.HasFlag(JobTypes.SentLocalizationDataSending)) {
					await ScheduleSentLocalizationDataSendJob();
				}

				//Tolled location event create job
				if (jobTypes.HasFlag(JobTypes.TolledLocalizationEventCreating) &&
				    _tolledLocationEventCreateJob != null &&
				    _tolledLocalizationEventCreatingOptions != null &&
				    !await _scheduler!.CheckExists(_tolledLocationEventCreateJob.Key)) {

					// The existence check above keeps a repeated start from scheduling twice.
					// Dependencies reach the job through the trigger's JobDataMap, and
					// TargetSystem is what tells this LocalizationEventCreateJob apart from the
					// sent one, which uses the same job class.
					ITrigger trigger = TriggerBuilder.Create()
						.WithIdentity(_tolledLocalizationEventCreatingOptions.LocalizationEventCreateJobIdentity)
						.WithSimpleSchedule(x => x
							.WithIntervalInSeconds(_tolledLocalizationEventCreatingOptions.LocalizationEventCreateTimeIntervalInSeconds)
							.RepeatForever()
							.WithMisfireHandlingInstructionFireNow())
						.UsingJobData(new JobDataMap {
							{ "ExecutionWrapper", _executionWrapper },
							{ "TargetSystem", TargetSystemType.TargetSystemTolledOrLight},
							{ "RideEventsService", _rideEventsService },
							{ "SentService", _sentService },
							{ "LastLocationProvider", _lastLocationProvider },
							{ "GpsProvider", _gpsProvider },
							{ "LoggingService", _loggingService },
						})
						.Build();
					await _scheduler.ScheduleJob(_tolledLocationEventCreateJob, trigger);
					await _loggingService.LogInformationAsync($"Job scheduled: {_tolledLocationEventCreateJob.Key}");
				}

				//Sent location event create job
				if (jobTypes.HasFlag(JobTypes.SentLocalizationEventCreating) &&
				    _sentLocationEventCreateJob != null &&
				    _sentLocalizationEventCreatingOptions != null &&
				    !await _scheduler!.CheckExists(_sentLocationEventCreateJob.Key)) {

					// Same shape as the tolled trigger, but with the sent interval and
					// TargetSystemSent.
					ITrigger trigger = TriggerBuilder.Create()
						.WithIdentity(_sentLocalizationEventCreatingOptions.LocalizationEventCreateJobIdentity)
						.WithSimpleSchedule(x => x
							.WithIntervalInSeconds(_sentLocalizationEventCreatingOptions.LocalizationEventCreateTimeIntervalInSeconds)
							.RepeatForever()
							.WithMisfireHandlingInstructionFireNow())
						.UsingJobData(new JobDataMap {
							{ "ExecutionWrapper", _executionWrapper },
							{ "TargetSystem", TargetSystemType.TargetSystemSent},
							{ "RideEventsService", _rideEventsService },
							{ "SentService", _sentService },
							{ "LastLocationProvider", _lastLocationProvider },
							{ "GpsProvider", _gpsProvider },
							{ "LoggingService", _loggingService },
						})
						.Build();
					await _scheduler.ScheduleJob(_sentLocationEventCreateJob, trigger);
					await _loggingService.LogInformationAsync($"Job scheduled: {_sentLocationEventCreateJob.Key}");
				}


				//Ride monitor job
				if (jobTypes.HasFlag(JobTypes.RideMonitor) && _rideMonitorJob != null && _rideMonitorJobOptions != null) {
					// There is no existence check here, so starting a ride monitor that is already
					// scheduled makes ScheduleJob raise ObjectAlreadyExistsException, which the
					// catch below logs. The ride service is resolved from the container once, when
					// this trigger is built.
					ITrigger trigger = TriggerBuilder.Create()
						.WithIdentity(_rideMonitorJobOptions.JobIdentity)
						.WithSimpleSchedule(x => x
							.WithIntervalInSeconds(_rideMonitorJobOptions.TimeIntervalInSeconds)
							.RepeatForever()
							.WithMisfireHandlingInstructionFireNow())
						.UsingJobData(new JobDataMap {
							{ "RideService", _iocContainerProvider.Resolve<IRideService>() },
						})
						.Build();
					await _scheduler!.ScheduleJob(_rideMonitorJob, trigger);
					await _loggingService.LogInformationAsync($"Job scheduled: {_rideMonitorJob.Key}");
				}

				//Status refresh job
				if (jobTypes.HasFlag(JobTypes.StatusRefresh)) {
					// Starts firing at once; with no status refresh configuration this throws
					// JobNotConfiguredException, which the catch below does not handle.
					await ScheduleStatusRefreshJob(true);
				}
			}
			catch (ObjectAlreadyExistsException e) {
				await _loggingService.LogInformationAsync(e.ToString());
			}
		}

		/// <summary>
		/// Deletes each flagged job that is configured and currently scheduled; Quartz removes a
		/// job's triggers with it, and the details stay in fields so StartJobsAsync can schedule
		/// them again.
		/// </summary>
		public async Task StopJobsAsync(JobTypes jobTypes) {
			//Tolled localization data send job
			if (jobTypes.HasFlag(JobTypes.TolledLocalizationDataSending) &&
			    _tolledLocationDataSendingJob != null &&
			    await _scheduler!.CheckExists(_tolledLocationDataSendingJob.Key)) {

				_scheduler?.DeleteJob(_tolledLocationDataSendingJob.Key);
				await _loggingService.LogInformationAsync($"Job deleted: {_tolledLocationDataSendingJob.Key}");
			}

			//Sent localization data send job
			if (jobTypes.HasFlag(JobTypes.SentLocalizationDataSending) &&
			    _sentLocationDataSendingJob != null &&
			    await _scheduler!.CheckExists(_sentLocationDataSendingJob.Key)) {

				_scheduler?.DeleteJob(_sentLocationDataSendingJob.Key);
				await _loggingService.LogInformationAsync($"Job deleted: {_sentLocationDataSendingJob.Key}");
			}

			//Tolled location event create job
			if (jobTypes.HasFlag(JobTypes.TolledLocalizationEventCreating) &&
			    _tolledLocationEventCreateJob != null &&
			    await _scheduler!.CheckExists(_tolledLocationEventCreateJob.Key)) {

				_scheduler?.DeleteJob(_tolledLocationEventCreateJob.Key);
				await _loggingService.LogInformationAsync($"Job deleted: {_tolledLocationEventCreateJob.Key}");
			}

			//Sent location event create job
			if (jobTypes.HasFlag(JobTypes.SentLocalizationEventCreating) &&
			    _sentLocationEventCreateJob != null &&
			    await _scheduler!.CheckExists(_sentLocationEventCreateJob.Key)) {

				_scheduler?.DeleteJob(_sentLocationEventCreateJob.Key);
				await _loggingService.LogInformationAsync($"Job deleted: {_sentLocationEventCreateJob.Key}");
			}

			//Ride monitor job
			if (jobTypes.HasFlag(JobTypes.RideMonitor) &&
			    _rideMonitorJob != null &&
			    await _scheduler!.CheckExists(_rideMonitorJob.Key)) {

				_scheduler?.DeleteJob(_rideMonitorJob.Key);
				await _loggingService.LogInformationAsync($"Job deleted: {_rideMonitorJob.Key}");
			}
		}

		/// <summary>
		/// Unlike StopJobsAsync, each branch reschedules after deleting, so a reset restarts the
		/// job's timing instead of removing the job.
		/// </summary>
		public async Task ResetJobAsync(JobTypes jobType) {
			//Status refresh
			if (jobType.HasFlag(JobTypes.StatusRefresh)) {
				var jobIdentity = _statusRefreshOptions?.JobIdentity;
				if (jobIdentity != null) {
					// The key is rebuilt from the options' identity in the default group, which
					// matches the detail built with that same identity.
					var jobKey = new JobKey(jobIdentity);
					await _scheduler!.PauseJob(jobKey);
					await _scheduler.DeleteJob(jobKey);
					await _loggingService.LogInformationAsync($"Job deleted: {jobKey}");

					// Passing false delays the first run by one interval: with
					// TimeIntervalInSeconds 60, a reset at time t next fires at t + 60 s.
					await ScheduleStatusRefreshJob(false);
				}
			}

			//Tolled Localization data send
			if (jobType.HasFlag(JobTypes.TolledLocalizationDataSending)
			    && _scheduler != null
			    && _tolledLocalizationDataSendingOptions?.LocalizationSendJobIdentity != null
			    && _tolledLocationDataSendingJob != null) {
				var jobIdentity = _tolledLocalizationDataSendingOptions?.LocalizationSendJobIdentity;
				// Only a job that is currently scheduled is reset; otherwise this branch does
				// nothing, unlike the status refresh branch above.
				if (await _scheduler.CheckExists(_tolledLocationDataSendingJob.Key)) {
					var jobKey = new JobKey(jobIdentity!);
					await _scheduler.PauseJob(jobKey);
					await _scheduler.DeleteJob(jobKey);
					await _loggingService.LogInformationAsync($"Job deleted: {jobKey}");

					// The helper's own existence check passes now that the job was deleted, and
					// its trigger starts at once, so the job runs immediately.
					await ScheduleTolledLocalizationDataSendJob();
				}
			}

			//Sent Localization data send
			if (jobType.HasFlag(JobTypes.SentLocalizationDataSending)
			    && _scheduler != null
			    && _sentLocalizationDataSendingOptions?.LocalizationSendJobIdentity != null
			    && _sentLocationDataSendingJob != null) {
				var jobIdentity = _sentLocalizationDataSendingOptions?.LocalizationSendJobIdentity;
				// Same pause, delete and reschedule sequence as the tolled branch, for the sent
				// job.
				if (await _scheduler.CheckExists(_sentLocationDataSendingJob.Key)) {
					var jobKey = new JobKey(jobIdentity!);
					await _scheduler.PauseJob(jobKey);
					await _scheduler.DeleteJob(jobKey);
					await _loggingService.LogInformationAsync($"Job deleted: {jobKey}");

					await ScheduleSentLocalizationDataSendJob();
				}
			}
		}

		public async Task RestartJobsAsync() {
			// Every job in every group is deleted and then started again by type, which rebuilds
			// its trigger from the options currently stored.
			var jobKeys = await _scheduler?.GetJobKeys(GroupMatcher<JobKey>.AnyGroup())!;
			foreach (var jobKey in jobKeys) {
				await _scheduler!.DeleteJob(jobKey);

				// The type comes from substrings of the job name, so each configured identity must
				// contain one of these names; only the status refresh match ignores case. A name
				// that matches none throws after that job was already deleted, and jobs later in
				// the list keep their old triggers.
				var jobType = jobKey.Name switch {
					var s when s.Contains("StatusRefreshJob", StringComparison.InvariantCultureIgnoreCase) => JobTypes.StatusRefresh,
					var s when s.Contains("TolledLocalizationDataSendJob", StringComparison.InvariantCulture) => JobTypes.TolledLocalizationDataSending,
					var s when s.Contains("SentLocalizationDataSendJob", StringComparison.InvariantCulture) => JobTypes.SentLocalizationDataSending,
					var s when s.Contains("TolledLocalizationEventCreateJob", StringComparison.InvariantCulture) => JobTypes.TolledLocalizationEventCreating,
					var s when s.Contains("SentLocalizationEventCreateJob", StringComparison.InvariantCulture) => JobTypes.SentLocalizationEventCreating,
					var s when s.Contains("RideMonitorJob", StringComparison.InvariantCulture) => JobTypes.RideMonitor,
					_ => throw new InvalidOperationException(
						"Unknown job type. You should add handling "
						+ "for this type")
				};

				// StartJobsAsync reads the stored options, so a data or event job whose detail or
				// options are no longer set stays deleted.
				await StartJobsAsync(jobType);
			}
		}

		#region Private methods

		/// <summary>
		/// Builds a fresh detail and trigger, both named by the options' identity; Quartz keeps job
		/// keys and trigger keys apart, so the shared name does not clash.
		/// </summary>
		private async Task ScheduleStatusRefreshJob(bool startImmediately) {
			if (_statusRefreshJob != null && _statusRefreshOptions != null) {
				var jobDetail = JobBuilder.Create<StatusRefreshJob>()
					.WithIdentity(_statusRefreshOptions.JobIdentity)
					.Build();

				var triggerBuilder = TriggerBuilder.Create()
					.WithIdentity(_statusRefreshOptions.JobIdentity)
					.WithSimpleSchedule(x =>
						x.WithIntervalInSeconds(_statusRefreshOptions.TimeIntervalInSeconds)
							.RepeatForever()
							.WithMisfireHandlingInstructionFireNow())
					.UsingJobData(new JobDataMap {
						{ "ExecutionWrapper", _executionWrapper },
						{ "BackendCommunicationHelper", _backendCommunicationHelper }
					});

				// For a reset the first run is pushed one interval ahead; on start the trigger
				// fires right away.
				if (!startImmediately) {
					triggerBuilder.StartAt(DateTime.UtcNow.AddSeconds(_statusRefreshOptions.TimeIntervalInSeconds));
				}

				var trigger = triggerBuilder.Build();

				// A scheduling failure is written to the console and rethrown to the caller.
				try {
					if (_scheduler != null) {
						await _scheduler.ScheduleJob(jobDetail, trigger);
					}
				}
				catch (Exception e) {
					Console.WriteLine(e);
					throw;
				}

				await _loggingService.LogInformationAsync($"Job scheduled: {jobDetail.Key}");
			}
			else {
				// Reached when ConfigureJobsAsync got no status refresh options or was never
				// called.
				throw new Domain.Exceptions.JobNotConfiguredException(
					"Status refresh job is not configured. Call the ConfigureJobsAsync method first.");
			}
		}

		/// <summary>
		/// Schedules the tolled data job only when it is configured and not already on the
		/// scheduler, so a repeated call does nothing.
		/// </summary>
		private async Task ScheduleTolledLocalizationDataSendJob() {
			if (_tolledLocationDataSendingJob != null &&
			    _tolledLocalizationDataSendingOptions != null &&
			    !await _scheduler!.CheckExists(_tolledLocationDataSendingJob.Key)) {

				// Besides the services, the data map carries this service itself, which gives the
				// running job a reference back to it.
				var trigger = TriggerBuilder.Create()
					.WithIdentity(_tolledLocalizationDataSendingOptions.LocalizationSendJobIdentity)
					.WithSimpleSchedule(x =>
						x.WithIntervalInSeconds(_tolledLocalizationDataSendingOptions.LocalizationSendTimeIntervalInSeconds)
							.RepeatForever()
							.WithMisfireHandlingInstructionFireNow())
					.UsingJobData(new JobDataMap {
						{ "ExecutionWrapper", _executionWrapper },
						{ "LocalizationDataSendService", _localizationDataSendService },
						{ "TargetSystem", TargetSystemType.TargetSystemTolledOrLight},
						{ "RemoteSettingsService", _remoteSettingsService },
						{ "QuartzJobService", this }
					})
					.Build();

				await _scheduler.ScheduleJob(_tolledLocationDataSendingJob, trigger);
				await _loggingService.LogInformationAsync($"Job scheduled: {_tolledLocationDataSendingJob.Key}");
			}
		}

		/// <summary>
		/// Mirror of the tolled helper for the sent job, differing only in the options used and in
		/// TargetSystem.
		/// </summary>
		private async Task ScheduleSentLocalizationDataSendJob() {
			if (_sentLocationDataSendingJob != null &&
			    _sentLocalizationDataSendingOptions != null &&
			    !await _scheduler!.CheckExists(_sentLocationDataSendingJob.Key)) {

				var trigger = TriggerBuilder.Create()
					.WithIdentity(_sentLocalizationDataSendingOptions.LocalizationSendJobIdentity)
					.WithSimpleSchedule(x =>
						x.WithIntervalInSeconds(_sentLocalizationDataSendingOptions.LocalizationSendTimeIntervalInSeconds)
							.RepeatForever()
							.WithMisfireHandlingInstructionFireNow())
					.UsingJobData(new JobDataMap {
						{ "ExecutionWrapper", _executionWrapper },
						{ "LocalizationDataSendService", _localizationDataSendService },
						{ "TargetSystem", TargetSystemType.TargetSystemSent},
						{ "RemoteSettingsService", _remoteSettingsService },
						{ "QuartzJobService", this }
					})
					.Build();

				await _scheduler.ScheduleJob(_sentLocationDataSendingJob, trigger);
				await _loggingService.LogInformationAsync($"Job scheduled: {_sentLocationDataSendingJob.Key}");
			}
		}
		#endregion
	}
}
