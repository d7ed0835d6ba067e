using System.Diagnostics.CodeAnalysis;
using veldeRen.Common.Interfaces;

namespace veldeRen.Common
{
    /// <summary>
    /// Runs actions on the UI thread through the application's dispatcher.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class MainThread : IMainThread
    {
        private static IDispatcher Dispatcher => Microsoft.Maui.Controls.Application.Current!.Dispatcher;

        public Task InvokeAsync(Action action) => Dispatcher.DispatchAsync(action);

        public void Invoke(Action action) => Dispatcher.Dispatch(action);
    }
}
