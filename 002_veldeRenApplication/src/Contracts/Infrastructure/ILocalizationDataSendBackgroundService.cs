/*
 * Declares starting, stopping and restarting background sending of location data. A settable
 * handler receives LocalizationDataSendState changes.
 */
using System;
using System.Threading.Tasks;
using veldeRen.Domain.Enums;

namespace veldeRen.Application.Contracts.Infrastructure;

public interface ILocalizationDataSendBackgroundService
{
    /// <summary>
    /// Assigning this delegate property replaces any earlier handler.
    /// </summary>
    EventHandler<LocalizationDataSendState> DataSendStatusChangedEvent { get; set; }

    Task StartSendingLocationDataAsync();

    Task StopSendingLocationDataAsync();

    Task RestartSendingLocationDataAsync();
}
