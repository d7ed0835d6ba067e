using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using System;
using Components.MAUI.Services;

namespace Components.MAUI.Extensions;

/// <summary>
///     Class defines <see cref="Func{TResult}" /> extension methods.
/// </summary>
public static class FuncExtensions
{
    /// <summary>
    ///     Invokes func with retry available state. This state indicates whether retry is possible.
    /// </summary>
    /// <param name="task">Async task.</param>
    public static void InvokeWithRetryAvailable([NotNull] this Func<Task> task)
    {
        // The action is recorded before it runs. The task is started but not awaited, so this
        // method returns before it completes.
        CurrentActionService.Set(task);
        task.Invoke();
    }
}
