/*
 * Counts down whole seconds with a one-second System.Timers.Timer, raising CountdownChanged after
 * each tick with SecondsLeft recomputed as the starting value minus elapsed ticks. Start must run
 * before Reset, because Reset restores the duration that Start stored.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Timers;
using veldeRen.Application.Contracts.Helpers;

namespace veldeRen.Application.Helpers;

[ExcludeFromCodeCoverage]
public class CountdownTimer : ICountdownTimer
{
    private readonly System.Timers.Timer _timer;
    private int _ticks;
    private int _countdownSeconds; // Tiene el tiempo que debe durar el contador hacia atrás
    private bool _disposed;

    public event EventHandler? CountdownChanged;

    public int SecondsLeft { get; private set; }

    public bool IsRunning => _timer.Enabled;

    public CountdownTimer()
    {
        _timer = new System.Timers.Timer(1000); // Intervalo de 1 segundo
        _timer.Elapsed += OnTimerTick;
    }

    public void Start(int countdownSeconds)
    {
        _ticks = 0;
        SecondsLeft = countdownSeconds;
        _countdownSeconds = countdownSeconds;
        _timer.Start();
    }

    public void Finish()
    {
        _timer.Stop();
    }

    public void Reset()
    {
        _ticks = 0;
        SecondsLeft = _countdownSeconds;
        // Restarts a stopped timer, so Reset after Finish resumes counting from the full duration.
        if (!_timer.Enabled)
        {
            _timer.Start();
        }
    }

    private void OnTimerTick(object? sender, ElapsedEventArgs e)
    {
        _ticks++;
        // Not clamped, and ticking continues until Finish: after Start(3), the fourth tick gives
        // -1.
        SecondsLeft = _countdownSeconds - _ticks;
        // Raised on a thread-pool thread, because no SynchronizingObject is set.
        CountdownChanged?.Invoke(this, System.EventArgs.Empty);
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (_disposed)
        {
            return;
        }

        if (disposing)
        {
            _timer?.Dispose();
        }

        _disposed = true;
    }
}
