/*
 * Logs named analytics events, with parameters as a dictionary or name–value pairs.
 */
namespace veldeRen.Application.Contracts;

public interface IAnalyticsService
{
    void LogEvent(string eventName, IDictionary<string, object> parameters);
    void LogEvent(string eventName, params (string Name, string Value)[] parameters);
}
