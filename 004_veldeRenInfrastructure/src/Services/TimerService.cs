/*
 * Counts elapsed seconds with a one-second System.Timers.Timer, formats them as an hh:mm:ss
 * string, and announces each change through PropertyChanged and TimeChanged. StartTimer counts
 * from zero and records the start time, RestoreTimer resumes from a given earlier time, and
 * StopTimer clears both. While the app runs in the background ticking stops; on return the count
 * is recomputed from the recorded start time, so the seconds spent in the background still count.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.CompilerServices;

using Timer = System.Timers.Timer;

using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.Contracts.Providers;

namespace veldeRen.Infrastructure.Services
{
    [ExcludeFromCodeCoverage]
    public class TimerService: ITimerService, INotifyPropertyChanged, IDisposable
    {
        public EventHandler? TimeChanged { get; set; }
        public event PropertyChangedEventHandler? PropertyChanged;

        public string TimeString { get; private set; } = null!;
        public long? SecondsElapsed { get; private set; }

        private TimeSpan ElapsedTime { get; set; }
        private readonly Timer _timer;
        private bool _disposed;
        private DateTime? _timerStartTime;

        public TimerService([NotNull]IBackgroundStatusProvider backgroundStatusProvider)
        {
            _timer = new Timer(1000);
            _timer.Elapsed += (_, _) =>
            {
                // Adding one to a null count leaves it null, so a tick with no active count
                // updates nothing.
                SecondsElapsed += 1;
                if (SecondsElapsed is not null)
                    SetTimeString();
            };
            backgroundStatusProvider.IsRunningInBackgroundChanged += (_, _) =>
            {
                if (backgroundStatusProvider.IsRunningInBackground)
                {
                    _timer.Stop();
                    return;
                }

                if (_timerStartTime.HasValue)
                {
                    // Example: started at 10:00:00 and brought back at 10:02:05, this gives 125,
                    // shown as 00:02:05.
                    SecondsElapsed = (long)(DateTime.Now - _timerStartTime.Value).TotalSeconds;
                    SetTimeString();
                }

                _timer.Start();
            };
        }

        public void RestoreTimer(DateTime dateTime)
        {
            ResetTimer();
            // A time 90 seconds ago gives a count of 90 at once, but TimeString stays "00:00:00"
            // until the next tick sets 91.
            SecondsElapsed = (long)DateTime.Now.Subtract(dateTime).TotalSeconds;
            _timerStartTime = dateTime;
            _timer.Start();
        }

        private void SetTimeString()
        {
            if (SecondsElapsed is not null)
            {
                ElapsedTime = TimeSpan.FromSeconds(SecondsElapsed.Value);
            }
            // The hh part holds only the hours within a day, so 25 hours shows as 01:00:00.
            TimeString = ElapsedTime.ToString(@"hh\:mm\:ss", CultureInfo.InvariantCulture);
            OnPropertyChanged(nameof(TimeString));
            TimeChanged?.Invoke(this, EventArgs.Empty);
        }


        public void StartTimer()
        {
            ResetTimer();

            SecondsElapsed = 0;
            _timerStartTime = DateTime.Now;
            _timer.Start();
        }

        public void StopTimer()
        {
            _timer.Stop();
            _timerStartTime = null;
            SecondsElapsed = null;
            ResetTimer();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] String? propertyName = null) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        protected bool SetField<T>(ref T field, T value, [System.Runtime.CompilerServices.CallerMemberName] string? propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        protected virtual void Dispose(bool disposing)
        {
            // This guard makes repeated Dispose calls do nothing.
            if (_disposed)
                return;
            
            if (disposing)
            {
                _timer.Dispose();
            }

            _disposed = true;
        }

        /// <summary>
        /// This sets the display back to zero without raising PropertyChanged or TimeChanged.
        /// </summary>
        private void ResetTimer() => TimeString = "00:00:00";
    }
}
