/*
 * Logs information and errors to the console, with the async methods finishing synchronously.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Application.Contracts.Infrastructure;

namespace veldeRen.Infrastructure.Services;

[ExcludeFromCodeCoverage]
public class ConsoleLoggingService : ILoggingService
{
    public Task LogInformationAsync(string logMessage)
    {
        Console.WriteLine(logMessage);

        return Task.CompletedTask;
    }

    public Task LogErrorAsync([NotNull] Exception exception, string additionalMessage = null)
    {
        // additionalMessage is not written; only the exception message, inner exception and stack
        // trace appear.
        Console.WriteLine($"Error message: {exception.Message} {exception.InnerException} {exception.StackTrace}");

        return Task.CompletedTask;
    }

    public void LogError([NotNull] Exception exception, string additionalMessage = null) =>
        Console.WriteLine($"Error message: {exception.Message} {exception.InnerException} {exception.StackTrace}");

    /// <summary>
    /// Does nothing.
    /// </summary>
    public void SetUserId(string id)
    {
    }
}
