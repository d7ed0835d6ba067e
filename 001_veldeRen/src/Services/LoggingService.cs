/*
 * Sends error details to Firebase Crashlytics and drops informational messages. LogError attaches
 * the exception message, stack trace and an optional extra message as custom keys, then records
 * the exception. LogErrorAsync just runs LogError and returns a completed task, and SetUserId
 * passes the id straight to Crashlytics.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Application.Contracts.Infrastructure;
using Plugin.Firebase.Crashlytics;

namespace veldeRen.Services;

public class LoggingService : ILoggingService
{
    private readonly IFirebaseCrashlytics _firebaseCrashlytics;

    public LoggingService(IFirebaseCrashlytics firebaseCrashlytics)
    {
        _firebaseCrashlytics = firebaseCrashlytics;
    }

    [ExcludeFromCodeCoverage]
    public Task LogInformationAsync(string logMessage)
    {
        // The message is discarded and the task completes at once, so informational logging has no
        // effect.
        return Task.CompletedTask;
    }

    public Task LogErrorAsync([NotNull] Exception exception, string? additionalMessage = null)
    {
        LogError(exception, additionalMessage);
        return Task.CompletedTask;
    }

    public void LogError([NotNull] Exception exception, string? additionalMessage = null)
    {
        // A key is set only when its value is non-empty. All keys are set before RecordException
        // so the recorded report carries them.
        if (!string.IsNullOrEmpty(exception.Message))
        {
            _firebaseCrashlytics.SetCustomKey(FirebaseMessage, exception.Message);
        }

        if (!string.IsNullOrEmpty(exception.StackTrace))
        {
            _firebaseCrashlytics.SetCustomKey(FirebaseStackTrace, exception.StackTrace);
        }

        if (!string.IsNullOrEmpty(additionalMessage))
        {
            _firebaseCrashlytics.SetCustomKey(FirebaseAdditionalMessage, additionalMessage);
        }

        _firebaseCrashlytics.RecordException(exception);
    }

    public void SetUserId(string id)
    {
        _firebaseCrashlytics.SetUserId(id);
    }

    /// <summary>
    /// These are the custom-key names LogError writes to Crashlytics.
    /// </summary>
    public const string FirebaseStackTrace = "StackTrace";
    public const string FirebaseMessage = "Message";
    public const string FirebaseAdditionalMessage = "AdditionalMessage";
}
