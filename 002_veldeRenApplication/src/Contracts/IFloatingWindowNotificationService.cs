/*
 * Pushes a ride status snapshot to the floating window.
 */
using veldeRen.Application.Models;

namespace veldeRen.Application.Contracts;

public interface IFloatingWindowNotificationService
{
    void NotifyFloatingWindow(RideStatusDto rideStatusDto);
}
