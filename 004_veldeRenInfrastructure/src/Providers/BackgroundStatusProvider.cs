/*
 * Holds a single flag for whether the process is running in the background, and raises an event
 * with the new value each time it is set, even when the value is unchanged.
 */
using veldeRen.Application.Contracts.Providers;

namespace veldeRen.Infrastructure.Providers;

public class BackgroundStatusProvider : IBackgroundStatusProvider
{
    public event EventHandler<bool> IsRunningInBackgroundChanged;
    public bool IsRunningInBackground { get; private set; }

    public void SetBackgroundProcessStatus(bool isRunningInBackground)
    {
        IsRunningInBackground = isRunningInBackground;
        InvokeBackgroundEvent();
    }
    
    /// <summary>
    /// Virtual, so a subclass can change how or whether listeners are notified; with no subscribers
    /// the null-conditional call does nothing.
    /// </summary>
    protected virtual void InvokeBackgroundEvent()
    {
        IsRunningInBackgroundChanged?.Invoke(this, IsRunningInBackground);
    }
}
