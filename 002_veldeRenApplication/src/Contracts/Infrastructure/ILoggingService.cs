/*
 * Declares logging: async information and error logs, a synchronous error log, and a setter for
 * the user id.
 */
using System;
using System.Threading.Tasks;

namespace veldeRen.Application.Contracts.Infrastructure;

public interface ILoggingService
{
    Task LogInformationAsync(string logMessage);

    Task LogErrorAsync(Exception exception, string additionalMessage = null);

    void LogError(Exception exception, string additionalMessage = null);

    void SetUserId(string id);
}
