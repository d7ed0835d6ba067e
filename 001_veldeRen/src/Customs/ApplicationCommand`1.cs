using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.Extensions;
using Microsoft.Maui.Devices;
using Prism.Commands;
using Prism.Ioc;

namespace veldeRen.Customs;

/// <summary>
/// ApplicationCommand taking a parameter: logs exceptions instead of crashing and refuses to run
/// while another ApplicationCommand&lt;T&gt; of the same T is running. Its flag is its own, so a
/// running ApplicationCommand (a popup's close) does not drop it.
/// </summary>
public class ApplicationCommand<T> : DelegateCommand<T>
{
    private ILoggingService _loggingService;
    private readonly Func<T, Task> _executeMethod;
    private static bool _executionInProgress;

    public ApplicationCommand(Action<T> executeMethod) : base(executeMethod)
    {
        SetLoggingService();
    }

    /// <summary>
    /// For async delegates, Execute awaits _executeMethod directly; the base delegate is not used
    /// for them.
    /// </summary>
    public ApplicationCommand(Func<T, Task> executeAsyncMethod) : base(parameter => executeAsyncMethod(parameter).ConfigureAwait(false))
    {
        _executeMethod = executeAsyncMethod;
        SetLoggingService();
    }

    private void SetLoggingService()
    {
        // Resolves the logger only on a real device platform.
        if (DeviceInfo.Platform != DevicePlatform.Unknown)
        {
            _loggingService = ContainerLocator.Current.Resolve<ILoggingService>();
        }
    }

    protected override async void Execute(object parameter)
    {
        if (_executionInProgress)
        {
            return;
        }

        _executionInProgress = true;

        try
        {
            if (_executeMethod != null)
            {
                await _executeMethod((T)parameter);
            }
            else
            {
                base.Execute(parameter);
            }
        }
        catch (Exception e)
        {
            await _loggingService.LogErrorAsync(e, null);
        }

        _executionInProgress = false;
    }
}
