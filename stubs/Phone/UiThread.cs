// Stand-in for the phone (Android host): the app's main (UI) thread with its message loop, and the MAUI
// dispatcher and MainThread hooks that post work to it, as Android's main looper does.
using System.Collections.Concurrent;
using System.Reflection;
using Microsoft.Maui.Dispatching;

namespace Phone;

/// <summary>The UI thread: runs posted work one item at a time; awaits in that work come back to it.</summary>
public sealed class UiThread : SynchronizationContext
{
    private readonly BlockingCollection<Action> _queue = new();
    private Thread? _thread;

    public static UiThread Current { get; } = new();

    public bool IsCurrent => Thread.CurrentThread == _thread;

    /// <summary>Errors no code caught on the UI thread (on a phone these would crash the app).</summary>
    public event Action<Exception>? UnhandledException;

    /// <summary>Runs the loop on the calling thread until <see cref="Quit"/>.</summary>
    public void Run()
    {
        _thread = Thread.CurrentThread;
        SetSynchronizationContext(this);
        foreach (var work in _queue.GetConsumingEnumerable())
        {
            try
            {
                work();
            }
            catch (Exception ex)
            {
                UnhandledException?.Invoke(ex);
            }
        }
    }

    public void Quit() => _queue.CompleteAdding();

    public override void Post(SendOrPostCallback d, object? state)
    {
        if (!_queue.IsAddingCompleted)
            _queue.Add(() => d(state));
    }

    public override void Send(SendOrPostCallback d, object? state)
    {
        if (IsCurrent) d(state);
        else InvokeAsync(() => d(state)).Wait();
    }

    public void Post(Action action) => Post(_ => action(), null);

    /// <summary>Runs the function on the UI thread and gives its result (the task's, for an async one).</summary>
    public Task<T> InvokeAsync<T>(Func<T> func)
    {
        var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
        Post(() =>
        {
            try { done.SetResult(func()); }
            catch (Exception ex) { done.SetException(ex); }
        });
        return done.Task;
    }

    public Task InvokeAsync(Action action) => InvokeAsync(() => { action(); return true; });

    /// <summary>Plugs the loop into MAUI: the dispatcher of every thread posts here, and so does MainThread.</summary>
    public void Install()
    {
        DispatcherProvider.SetCurrent(new Provider(new UiDispatcher(this)));
        typeof(Microsoft.Maui.ApplicationModel.MainThread)
            .GetMethod("SetCustomImplementation", BindingFlags.Static | BindingFlags.NonPublic)!
            .Invoke(null, new object[] { (Func<bool>)(() => IsCurrent), (Action<Action>)Post });
    }

    private sealed class Provider(IDispatcher dispatcher) : IDispatcherProvider
    {
        public IDispatcher? GetForCurrentThread() => dispatcher;
    }

    private sealed class UiDispatcher(UiThread ui) : IDispatcher
    {
        public bool IsDispatchRequired => !ui.IsCurrent;

        public bool Dispatch(Action action)
        {
            ui.Post(action);
            return true;
        }

        public bool DispatchDelayed(TimeSpan delay, Action action)
        {
            _ = Task.Delay(delay).ContinueWith(_ => ui.Post(action), TaskScheduler.Default);
            return true;
        }

        public IDispatcherTimer CreateTimer() => new Timer(ui);
    }

    private sealed class Timer(UiThread ui) : IDispatcherTimer
    {
        private System.Threading.Timer? _timer;

        public TimeSpan Interval { get; set; }
        public bool IsRepeating { get; set; } = true;
        public bool IsRunning => _timer != null;
        public event EventHandler? Tick;

        public void Start()
        {
            Stop();
            var period = IsRepeating ? Interval : Timeout.InfiniteTimeSpan;
            _timer = new System.Threading.Timer(_ => ui.Post(() =>
            {
                if (!IsRepeating) Stop();
                Tick?.Invoke(this, EventArgs.Empty);
            }), null, Interval, period);
        }

        public void Stop()
        {
            _timer?.Dispose();
            _timer = null;
        }
    }
}
