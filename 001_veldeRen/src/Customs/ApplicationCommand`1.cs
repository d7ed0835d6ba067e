using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.Extensions;
using Microsoft.Maui.Devices;
using Prism.Commands;
using Prism.Ioc;

namespace veldeRen.Customs;

/// <summary>
/// ApplicationCommand taking a parameter: logs exceptions instead of crashing and refuses to run
/// while any other ApplicationCommand is running.
/// </summary>
public class ApplicationCommand<T> : DelegateCommand<T>
{
    private ILoggingService _loggingService;
    private readonly Func<T, Task> _executeMethod;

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
        if (ApplicationCommand.ExecutionInProgress)
        {
            return;
        }

        ApplicationCommand.SetExecutionState();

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

        ApplicationCommand.UnsetExecutionState();
    }
}
