/*
 * Contract for a ride timer that can start, stop or resume from a given DateTime. It exposes
 * display text, elapsed seconds (nullable, so callers must handle no value) and a change callback.
 */
namespace veldeRen.Application.Contracts.Infrastructure;

public interface ITimerService
{
    string TimeString { get; }

    long? SecondsElapsed { get; }

    void StartTimer();

    void StopTimer();

    void RestoreTimer(DateTime dateTime);

    EventHandler TimeChanged { get; set; }
}
