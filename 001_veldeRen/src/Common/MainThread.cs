using System.Diagnostics.CodeAnalysis;
using veldeRen.Common.Interfaces;

namespace veldeRen.Common
{
    /// <summary>
    /// Runs actions on the UI thread through MAUI's main-thread helper.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class MainThread : IMainThread
    {
        public Task InvokeAsync(Action action) =>
            Microsoft.Maui.ApplicationModel.MainThread.InvokeOnMainThreadAsync(action);

        public void Invoke(Action action) =>
            Microsoft.Maui.ApplicationModel.MainThread.BeginInvokeOnMainThread(action);
    }
}
