// Stand-in for Plugin.Firebase.Analytics: logged events go to the console.
namespace Plugin.Firebase.Analytics;

using Plugin.Firebase.Core;

public interface IFirebaseAnalytics
{
    void LogEvent(string eventName, IDictionary<string, object> parameters);
}

public static class CrossFirebaseAnalytics
{
    private static readonly Lazy<IFirebaseAnalytics> Implementation = new(() => new FirebaseAnalyticsImplementation());

    public static IFirebaseAnalytics Current => Implementation.Value;
}

public sealed class FirebaseAnalyticsImplementation : IFirebaseAnalytics
{
    private static bool _initialized;

    /// <summary>Android: starts analytics for the app's activity (taken as object, so any Activity stand-in fits).</summary>
    public static void Initialize(object activity)
    {
        ArgumentNullException.ThrowIfNull(activity);
        _initialized = true;
    }

    public void LogEvent(string eventName, IDictionary<string, object> parameters)
    {
        ArgumentException.ThrowIfNullOrEmpty(eventName);

        var values = parameters is null ? string.Empty : string.Join(", ", parameters.Select(x => $"{x.Key}={x.Value}"));
        FirebaseConsole.Write("Analytics", $"{eventName} [{values}]{(_initialized ? string.Empty : " (before Initialize)")}");
    }
}
