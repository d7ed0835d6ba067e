/*
 * Tracks whether location monitoring is active and forwards start and stop requests to the current
 * activity, cast to MainActivity. The flag turns repeated start or stop calls into no-ops unless a
 * restart is requested.
 */
using veldeRen.Application.Contracts;
using Microsoft.Maui.ApplicationModel;
using System;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Services
{
    [ExcludeFromCodeCoverage]
    public class LocationListenerService : ILocationListenerService, IDisposable
    {
        private bool _isListening = false;
        private bool _disposed = false;

        public void StartListeningChanges(bool restartIfListening = false)
        {
            // With restartIfListening true, StartMonitoringLocation is called again even while
            // already listening.
            if (_isListening && !restartIfListening)
                return;

            ((MainActivity)Platform.CurrentActivity)?.StartMonitoringLocation();
            // The flag is set even when no activity is current, since the null-conditional call
            // then does nothing.
            _isListening = true;
        }

        public void StopListeningChanges()
        {
            // Stopping when not listening returns without touching the activity.
            if (!_isListening)
                return;

            ((MainActivity)Platform.CurrentActivity)?.StopMonitoringLocation();

            _isListening = false;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Makes repeated Dispose calls return at once after the first.
            if (_disposed)
                return;

            _disposed = true;
        }
    }
}
