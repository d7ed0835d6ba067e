using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.Contracts.Persistence.OldVersionDb;
using veldeRen.Application.Extensions;
using veldeRen.Navigation.Interfaces;
using veldeRen.Popups.Interfaces;
using veldeRen.Resources.Localization;

namespace veldeRen.Services;

[ExcludeFromCodeCoverage]
public class MigrationService : IMigrationService
{
    private readonly IOldAppVersionDataMigrationService _oldAppVersionDataMigrationService;
    private readonly IETollPopupNavigationService _popupNavigation;
    private readonly IGenericPopupCreator _genericPopupCreator;
    private readonly ISettings _settings;
    private readonly ILoggingService _loggingService;

    public MigrationService(
        IOldAppVersionDataMigrationService oldAppVersionDataMigrationService,
        IETollPopupNavigationService popupNavigation,
        IGenericPopupCreator genericPopupCreator,
        ISettings settings,
        ILoggingService loggingService)
    {
        _oldAppVersionDataMigrationService = oldAppVersionDataMigrationService;
        _popupNavigation = popupNavigation;
        _genericPopupCreator = genericPopupCreator;
        _settings = settings;
        _loggingService = loggingService;
    }

    public async Task<bool> ShouldMigrateAsync()
    {
        if (!_settings.IsFirstRun)
        {
            return false;
        }
        
        return !string.IsNullOrEmpty(_settings.BusinessNumber);
    }

    public async Task MigrateAsync()
    {
        if (!_settings.IsFirstRun)
        {
            return;
        }

        var migrationResult = new Domain.Models.OldVersion.MigrationResult();
#if IOS
        migrationResult = await _oldAppVersionDataMigrationService.MigrateIOSDataAsync();
#else
        migrationResult = await _oldAppVersionDataMigrationService.MigrateAndroidDataAsync();
#endif
        if (migrationResult.FetchOldDataFailed)
        {
            await HandleFetchOldDataFailedAsync(migrationResult.FetchOldDataException);
        }
        else if (AnyKnownMigrationStepFailed(migrationResult))
        {
            var sb = new StringBuilder();
            if (migrationResult.MigrateRideHistoryFailed)
            {
                await HandleMigrateRideHistoryFailedAsync(migrationResult.MigrateRideHistoryException, sb);
            }

            if (migrationResult.MigrateCurrentRideEventsFailed)
            {
                await HandleMigrateCurrentRideEventsFailedAsync(migrationResult.MigrateCurrentRideEventsException, sb);
            }

            if (migrationResult.MigrateCurrentRideConfigurationFailed)
            {
                await HandleMigrateCurrentRideConfigurationFailedAsync(migrationResult.MigrateCurrentRideConfigurationException, sb);
            }

            if (migrationResult.MigrateNotificationHistoryFailed)
            {
                await HandleMigrateNotificationHistoryFailedAsync(migrationResult.MigrateNotificationHistoryException, sb);
            }

            if (migrationResult.MigrateLastUsedEventIdFailed)
            {
                await HandleMigrateLastUsedEventIdFailedAsync(migrationResult.MigrateLastUsedEventIdException, sb);
            }

            if (migrationResult.MigrateStartingLocationFailed)
            {
                await HandleMigrateStartingLocationFailedAsync(migrationResult.MigrateStartingLocationException, sb);
            }

            await _popupNavigation.PushAsync(
                _genericPopupCreator.Create(
                    null,
                    Localization.Continue,
                    null,
                    Localization.MigrationIssueOccurs,
                    string.Format(CultureInfo.InvariantCulture, Localization.CouldNotMigrateData, sb.ToString()),
                    null,
                    null,
                    null,
                    null,
                    null,
                    null),
                true);
        }
    }

    private async Task HandleFetchOldDataFailedAsync(Exception exception)
    {
        if (exception != null)
        {
            await _loggingService.LogErrorAsync(exception, "Migration - fetch old data failed.");
        }

        await _popupNavigation.PushAsync(
            _genericPopupCreator.Create(
                null,
                Localization.Continue,
                null,
                Localization.MigrationIssueOccurs,
                Localization.CouldNotFetchOldData,
                null,
                null,
                null,
                null,
                null,
                null),
            true);
    }

    private bool AnyKnownMigrationStepFailed(Domain.Models.OldVersion.MigrationResult migrationResult)
    {
        return migrationResult.MigrateNotificationHistoryFailed ||
            migrationResult.MigrateRideHistoryFailed ||
            migrationResult.MigrateCurrentRideEventsFailed ||
            migrationResult.MigrateCurrentRideConfigurationFailed ||
            migrationResult.MigrateLastUsedEventIdFailed ||
            migrationResult.MigrateStartingLocationFailed;
    }

    private async Task HandleMigrateRideHistoryFailedAsync(Exception exception, StringBuilder sb)
    {
        if (exception != null)
        {
            await _loggingService.LogErrorAsync(exception, "Migration - migrate ride history failed.");
        }

        sb.AppendWithComma(Localization.RideHistoryMigration);
    }

    private async Task HandleMigrateCurrentRideEventsFailedAsync(Exception exception, StringBuilder sb)
    {
        if (exception != null)
        {
            await _loggingService.LogErrorAsync(exception, "Migration - migrate current ride events failed.");
        }

        sb.AppendWithComma(Localization.RideEventsMigration);
    }

    private async Task HandleMigrateCurrentRideConfigurationFailedAsync(Exception exception, StringBuilder sb)
    {
        if (exception != null)
        {
            await _loggingService.LogErrorAsync(exception, "Migration - migrate current ride configuration failed.");
        }

        sb.AppendWithComma(Localization.RideConfigurationMigration);
    }

    private async Task HandleMigrateNotificationHistoryFailedAsync(Exception exception, StringBuilder sb)
    {
        if (exception != null)
        {
            await _loggingService.LogErrorAsync(exception, "Migration - migrate notifications history failed.");
        }
        
        sb.AppendWithComma(Localization.NotificationsMigration);
    }

    private async Task HandleMigrateLastUsedEventIdFailedAsync(Exception exception, StringBuilder sb)
    {
        if (exception != null)
        {
            await _loggingService.LogErrorAsync(exception, "Migration - migrate last used event id failed.");
        }
        
        sb.AppendWithComma(Localization.RideEventsIdMigration);
    }

    private async Task HandleMigrateStartingLocationFailedAsync(Exception exception, StringBuilder sb)
    {
        if (exception != null)
        {
            await _loggingService.LogErrorAsync(exception, "Migration - migrate starting location failed.");
        }
        
        sb.AppendWithComma(Localization.StartingLocationMigration);
    }
}
