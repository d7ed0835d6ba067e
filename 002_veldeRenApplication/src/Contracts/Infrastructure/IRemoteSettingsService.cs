/*
 * Declares remote settings as read-only values alongside an asynchronous LoadAsync.
 */
using System.Threading.Tasks;

namespace veldeRen.Application.Contracts.Infrastructure;

public interface IRemoteSettingsService
{
    int EventHubPackageSize { get; }

    bool ShowCo2 { get; }

    int DaysSinceTolledEventOutdated { get; }

    bool RemoveOutdatedEvents { get; }

    Task LoadAsync();
}
