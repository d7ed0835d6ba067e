/*
 * Contract for running actions with shared error handling. Configure registers the callbacks for a
 * forbidden date, an unauthorized request, a server error, no network and a too-low version.
 * ExecuteWithNetworkRequiredAsync then runs an async action and returns an ExecutionResult.
 */
using veldeRen.Domain.Models.Common;

namespace veldeRen.Application.Contracts.Wrappers;

public interface IExecutionWrapper
{
    /// <summary>
    /// alternateNoNetworkCallback is optional and defaults to null. It pairs with the
    /// useAlternateNoNetworkCallback flag on execution.
    /// </summary>
    void Configure(
        Action dateForbiddenCallback,
        Action requestUnauthorizedCallback,
        Action serverErrorCallback,
        Action noNetworkCallback,
        Action tooLowVersionCallback,
        Action alternateNoNetworkCallback = null);

    Task ExecuteAsync(Action action);

    /// <summary>
    /// All options default to off. They can show a loader, supply a no-network action, ignore
    /// network or server errors, use the alternate no-network callback, or skip the callbacks
    /// entirely.
    /// </summary>
    Task<ExecutionResult> ExecuteWithNetworkRequiredAsync(
        Func<Task> action,
        bool useLoader = false,
        Action noNetworkAction = null,
        bool ignoreNetworkError = false,
        bool ignoreServerError = false,
        bool useAlternateNoNetworkCallback = false,
        bool ignoreCallbacks = false);

    /// <summary>
    /// Takes no action argument, so it relies on the wrapper keeping the earlier execution to run
    /// again.
    /// </summary>
    Task<ExecutionResult> RetryExecutionAsync();
}
