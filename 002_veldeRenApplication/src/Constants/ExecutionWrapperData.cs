/*
 * A process-wide static slot for the current async action, a no-network action and two flags. Set
 * overwrites all four together and Unset resets them to null and false. Every reader sees the same
 * values until the next call.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Application.Constants;

[ExcludeFromCodeCoverage]
public static class ExecutionWrapperData
{
    public static Func<Task> CurrentAction { get; private set; }
    public static Action NoNetworkSavedAction { get; private set; }
    public static bool UseLoader { get; private set; }
    public static bool UseAlternateNoNetworkCallback { get; private set; }

    public static void Set(Func<Task> currentAction, Action noNetworkSavedAction, bool useLoader, bool useAlternateNoNetworkCallback = false)
    {
        CurrentAction = currentAction;
        NoNetworkSavedAction = noNetworkSavedAction;
        UseLoader = useLoader;
        UseAlternateNoNetworkCallback = useAlternateNoNetworkCallback;
    }

    public static void Unset()
    {
        CurrentAction = default;
        NoNetworkSavedAction = default;
        UseLoader = default;
        UseAlternateNoNetworkCallback = default;
    }
}
