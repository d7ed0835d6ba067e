// Stand-in for Plugin.Firebase.Core.Platforms.Android.CrossFirebase: Firebase set up from the
// app's Android activity. The activity is taken as object, so any Activity stand-in fits.
namespace Plugin.Firebase.Core.Platforms.Android;

public static class CrossFirebase
{
    public static void Initialize(object activity)
    {
        ArgumentNullException.ThrowIfNull(activity);
        FirebaseConsole.Write("Core", $"initialized from {activity.GetType().Name}");
    }
}
