/*
 * Contract holding whether the app runs in the background, with a setter call and a change event
 * carrying a bool.
 */
namespace veldeRen.Application.Contracts.Providers;

public interface IBackgroundStatusProvider
{
    bool IsRunningInBackground { get; }

    event EventHandler<bool> IsRunningInBackgroundChanged;

    void SetBackgroundProcessStatus(bool isRunningInBackground);
}
