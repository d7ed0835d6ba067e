/*
 * Declares one asynchronous notification for the termination of ZslObu monitoring.
 */
using System.Threading.Tasks;

namespace veldeRen.Application.Contracts;

public interface IZslObuMonitoringNotificationsService
{
    Task ShowMonitoringTerminationNotificationAsync();
}
