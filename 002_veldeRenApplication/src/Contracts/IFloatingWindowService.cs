/*
 * Starts and stops the floating window service.
 */
namespace veldeRen.Application.Contracts;

public interface IFloatingWindowService
{
    void StartService();
    void StopService();
}
