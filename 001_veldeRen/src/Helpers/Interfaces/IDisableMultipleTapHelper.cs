/*
 * Contract for blocking repeated taps on a path, with check, suspend and timed unblock methods for
 * forward and back paths, plus the unblock time.
 */
using veldeRen.Application.Models;
using veldeRen.Model.Messages;
using System.Text.Json;

namespace veldeRen.Helpers.Interfaces
{
    public interface IDisableMultipleTapHelper
    {
        bool IsPathBlocked(string path);
        void SuspendPath(string path);
        Task WaitAndUnblockPath(string path);
        bool IsBackPathBlocked(string path);
        void SuspendBackPath(string path);
        Task WaitAndUnblockBackPath(string path);

        int UnblockTime { get; }
    }
}
