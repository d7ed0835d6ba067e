/*
 * Counts down from a set duration using a one-second System.Timers.Timer. Start records the
 * duration and start moment, each tick recomputes the remaining time from the wall clock rather
 * than subtracting a second, and listeners receive it through Updated. MilestoneReached reports
 * Halfway near the midpoint and Timeout once time runs out, after which ticking stops. Reset
 * restarts from the last duration given to Start, defaulting to ten minutes.
 */
using veldeRen.Application.Contracts.Helpers;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Timers;
using veldeRen.Domain.Enums;
using System;
using System.Timers;

namespace veldeRen.Infrastructure.Helpers
{
    [ExcludeFromCodeCoverage]
    public class VeldeRenTimer : IETollTimer
    {
        private readonly System.Timers.Timer _timer;
        private DateTime _startTime;
        private TimeSpan _timeLeft;
        private bool _disposed;


        public event EventHandler<TimeSpan>? Updated;
        public event EventHandler<TimerMilestone>? MilestoneReached;
        private TimeSpan _setTime = TimeSpan.FromMinutes(10);

        public VeldeRenTimer()
        {
            // Ticks every 1000 ms; Elapsed runs on a thread-pool thread, so handlers may run off
            // the caller's thread.
            _timer = new System.Timers.Timer(1000);
            _timer.Elapsed += OnTimerTick;
        }

        public void Start(TimeSpan initialOffset)
        {
            _setTime = initialOffset;
            _timeLeft = initialOffset;
            _startTime = DateTime.Now;
            _timer.Start();
        }

        public void Stop() => _timer.Stop();

        public void Reset()
        {
            _timeLeft = _setTime;
            _startTime = DateTime.Now;
            if (!_timer.Enabled) _timer.Start();
        }

        private void OnTimerTick(object? sender, ElapsedEventArgs e)
        {
            var elapsed = DateTime.Now - _startTime;
            _timeLeft = _setTime - elapsed;

            if (_timeLeft.TotalSeconds <= 0)
            {
                Stop();
                // Clamps a negative remainder so the stored time never shows overdue time.
                _timeLeft = TimeSpan.Zero;
                MilestoneReached?.Invoke(this, TimerMilestone.Timeout);
            }
            else
            {
                // Halfway fires only inside a one-second window: for 600 s, the remaining time
                // must fall between 299 s and 300 s.
                if (_timeLeft <= _setTime / 2 && _timeLeft.TotalSeconds >= (_setTime.TotalSeconds / 2 - 1))
                {
                    MilestoneReached?.Invoke(this, TimerMilestone.Halfway);
                }
                Updated?.Invoke(this, _timeLeft);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Repeated Dispose calls do nothing.
            if (_disposed) return;

            if (disposing)
            {
                _timer?.Dispose();
            }
            _disposed = true;
        }
    }

}
