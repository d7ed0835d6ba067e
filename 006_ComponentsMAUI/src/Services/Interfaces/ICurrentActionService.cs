namespace Components.MAUI.Services.Interfaces;

/// <summary>
/// Represents the basic functionality of the CurrentActionService.
/// </summary>
public interface ICurrentActionService
{
    /// <summary>
    /// Retries the most recent action.
    /// </summary>
    /// <returns>The task result.</returns>
    Task RetryCurrentActionAsync();
}
