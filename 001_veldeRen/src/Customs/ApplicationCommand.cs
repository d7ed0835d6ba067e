using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.Extensions;
using Microsoft.Maui.Devices;
using Prism.Commands;
using Prism.Ioc;

namespace veldeRen.Customs;

/// <summary>
/// Command that logs exceptions instead of crashing. By default it refuses to run while any other
/// ApplicationCommand is running.
/// </summary>
public class ApplicationCommand : DelegateCommand
{
    private ILoggingService _loggingService;
    private readonly Func<Task> _executeMethod;
    /// <summary>
    /// Static, so the flag is shared by every instance across the app.
    /// </summary>
    private static bool _executionInProgress;
    private readonly bool _blockChainedCommands = true;

    public ApplicationCommand(Action executeMethod) : base(executeMethod)
    {
        SetLoggingService();
    }

    public ApplicationCommand(Action executeMethod, bool blockChainedCommands) : base(executeMethod)
    {
        _blockChainedCommands = blockChainedCommands;
        SetLoggingService();
    }

    public ApplicationCommand(Action executeMethod, Func<bool> canExecuteMethod) : base(executeMethod,
        canExecuteMethod)
    {
        SetLoggingService();
    }

    public ApplicationCommand(Action executeMethod, Func<bool> canExecuteMethod, bool blockChainedCommands) : base(
        executeMethod, canExecuteMethod)
    {
        _blockChainedCommands = blockChainedCommands;
        SetLoggingService();
    }

    /// <summary>
    /// For async delegates, Execute awaits _executeMethod directly; the base delegate is not used
    /// for them.
    /// </summary>
    public ApplicationCommand(Func<Task> executeAsyncMethod) : base(() => executeAsyncMethod().ConfigureAwait(false))
    {
        _executeMethod = executeAsyncMethod;
        SetLoggingService();
    }

    public ApplicationCommand(Func<Task> executeAsyncMethod, bool blockChainedCommands) : base(() =>
        executeAsyncMethod().ConfigureAwait(false))
    {
        _executeMethod = executeAsyncMethod;
        _blockChainedCommands = blockChainedCommands;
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
    
    /// <summary>
    /// Any command built with blockChainedCommands set to false runs even while the flag is set,
    /// but it still sets and clears the flag.
    /// </summary>
    protected override async void Execute(object parameter)
    {
        if (_executionInProgress && _blockChainedCommands)
        {
            return;
        }

        // Set before awaiting, so a second tap during the await is ignored.
        SetExecutionState();

        try
        {
            if (_executeMethod != null)
            {
                await _executeMethod();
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

        // Cleared after both success and a logged failure, but an exception thrown while logging
        // skips this line and leaves the flag set.
        UnsetExecutionState();
    }

    /// <summary>
    /// Sets execution state to not in progress
    /// </summary>
    /// <remarks>
    /// This method should be used only in specific cases due to flow control limitations with command that uses task
    /// and app crash. It is advised to used only in these cases
    /// - app crash custom command
    /// - page that has quick flow to different page and need to call this method to set state on appearing page to not in progress
    /// </remarks>
    public static void UnsetExecutionState()
    {
        _executionInProgress = false;
    }

    /// <summary>
    /// Sets execution state to in progress
    /// </summary>
    /// <remarks>
    /// This method should be used only in specific cases due to flow control limitations with command that uses task
    /// and app crash. It is advised to used only in these cases
    /// </remarks>
    public static void SetExecutionState()
    {
        _executionInProgress = true;
    }
}
