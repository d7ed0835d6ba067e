/*
 * Starts listening for location changes, optionally restarting if already listening, and stops
 * listening.
 */
namespace veldeRen.Application.Contracts;

public interface ILocationListenerService
{
    void StartListeningChanges(bool restartIfListening = false);
    void StopListeningChanges();
}
