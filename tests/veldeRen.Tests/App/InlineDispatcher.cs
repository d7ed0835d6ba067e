using Microsoft.Maui.Dispatching;

namespace veldeRen.Tests.App;

/// <summary>
/// The tests' UI thread: runs dispatched work at once on the calling thread.
/// </summary>
internal sealed class InlineDispatcher : IDispatcher, IDispatcherProvider
{
    public static void Install() => DispatcherProvider.SetCurrent(new InlineDispatcher());

    public bool IsDispatchRequired => false;

    public bool Dispatch(Action action)
    {
        action();
        return true;
    }

    public bool DispatchDelayed(TimeSpan delay, Action action)
    {
        action();
        return true;
    }

    public IDispatcherTimer CreateTimer() => throw new NotSupportedException();

    public IDispatcher GetForCurrentThread() => this;
}
