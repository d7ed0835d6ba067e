/*
 * Forwards analytics events to the injected Firebase Analytics instance. Parameters can come as a
 * ready dictionary or as string pairs that are first turned into a dictionary.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Application.Contracts;
using Plugin.Firebase.Analytics;

namespace veldeRen.Services;

[ExcludeFromCodeCoverage]
public class AnalyticsService : IAnalyticsService
{
    private IFirebaseAnalytics _firebaseAnalytics;

    public AnalyticsService(IFirebaseAnalytics firebaseAnalytics)
    {
        _firebaseAnalytics = firebaseAnalytics;
    }

    public void LogEvent(string eventName, IDictionary<string, object> parameters)
    {
        _firebaseAnalytics.LogEvent(eventName, parameters);
    }

    public void LogEvent(string eventName, params (string, string)[] parameters)
    {
        // Each pair becomes a key with its boxed value; a repeated key makes ToDictionary throw.
        _firebaseAnalytics.LogEvent(eventName, parameters.ToDictionary(x => x.Item1, x => (object)x.Item2));
    }
}
