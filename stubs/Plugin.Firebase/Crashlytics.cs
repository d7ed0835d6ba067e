// Stand-in for Plugin.Firebase.Crashlytics: crash reports with the user id and custom keys set
// before them. While collection is off, reports wait until collection is on and they are sent.
namespace Plugin.Firebase.Crashlytics;

using Plugin.Firebase.Core;

public interface IFirebaseCrashlytics
{
    void SetCrashlyticsCollectionEnabled(bool enabled);

    void SendUnsentReports();

    void SetUserId(string userId);

    void SetCustomKey(string key, string value);

    void RecordException(Exception exception);
}

public static class CrossFirebaseCrashlytics
{
    private static readonly Lazy<IFirebaseCrashlytics> Implementation = new(() => new FirebaseCrashlyticsImplementation());

    public static IFirebaseCrashlytics Current => Implementation.Value;
}

internal sealed class FirebaseCrashlyticsImplementation : IFirebaseCrashlytics
{
    private readonly object _lock = new();
    private readonly Dictionary<string, string> _customKeys = new();
    private readonly List<string> _unsent = new();
    /// <summary>
    /// Collection starts off here, unlike Firebase, which collects by default unless the app turns
    /// it off.
    /// </summary>
    private bool _collectionEnabled;
    private string _userId;

    public void SetCrashlyticsCollectionEnabled(bool enabled)
    {
        lock (_lock)
        {
            _collectionEnabled = enabled;
        }
    }

    public void SendUnsentReports()
    {
        List<string> reports;

        lock (_lock)
        {
            // This stub sends only while collection is on. Firebase's sendUnsentReports does the
            // opposite: it sends queued reports only while automatic collection is off.
            if (!_collectionEnabled)
            {
                return;
            }

            reports = _unsent.ToList();
            _unsent.Clear();
        }

        reports.ForEach(report => FirebaseConsole.Write("Crashlytics", report));
    }

    public void SetUserId(string userId)
    {
        lock (_lock)
        {
            _userId = userId;
        }
    }

    public void SetCustomKey(string key, string value)
    {
        lock (_lock)
        {
            _customKeys[key] = value;
        }
    }

    public void RecordException(Exception exception)
    {
        ArgumentNullException.ThrowIfNull(exception);

        string report;

        lock (_lock)
        {
            var keys = string.Join(", ", _customKeys.Select(x => $"{x.Key}={x.Value}"));
            report = $"non-fatal user={_userId} keys=[{keys}] {exception.GetType().FullName}: {exception.Message}";

            if (!_collectionEnabled)
            {
                _unsent.Add(report);
                return;
            }
        }

        FirebaseConsole.Write("Crashlytics", report);
    }
}
