using System;
using System.Threading.Tasks;
using Components.MAUI.Services.Interfaces;

namespace Components.MAUI.Services;

/// <summary>Remembers the last action started with retry available, so it can be run again.</summary>
public class CurrentActionService : ICurrentActionService
{
    private static Func<Task>? _currentAction;

    public static void Set(Func<Task> action) => _currentAction = action;

    public Task RetryCurrentActionAsync() => _currentAction?.Invoke() ?? Task.CompletedTask;
}
