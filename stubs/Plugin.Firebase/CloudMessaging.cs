// Stand-in for Plugin.Firebase.CloudMessaging: this install's push token. No push arrives here.
namespace Plugin.Firebase.CloudMessaging;

public interface IFirebaseCloudMessaging
{
    /// <summary>Completes when push messaging can work on this device.</summary>
    Task CheckIfValidAsync();

    /// <summary>The token the backend sends pushes to; the same for the life of the app.</summary>
    Task<string> GetTokenAsync();
}

public static class CrossFirebaseCloudMessaging
{
    private static readonly Lazy<IFirebaseCloudMessaging> Implementation = new(() => new FirebaseCloudMessagingImplementation());

    public static IFirebaseCloudMessaging Current => Implementation.Value;
}

public sealed class FirebaseCloudMessagingImplementation : IFirebaseCloudMessaging
{
    private readonly Lazy<string> _token = new(() => Convert.ToBase64String(Guid.NewGuid().ToByteArray()).TrimEnd('=').Replace('+', '-').Replace('/', '_') + ":APA91b" + Guid.NewGuid().ToString("N"));

    /// <summary>Android: the drawable shown in push notifications.</summary>
    public static int SmallIconRef { get; set; }

    /// <summary>Android: the notification channel pushes are posted in.</summary>
    public static string ChannelId { get; set; }

    /// <summary>Android: the intent that opened the app, kept when it came from a push notification tap.</summary>
    internal static object LastNotificationIntent { get; private set; }

    /// <summary>Android: hands the activity's intent over, in case a push notification tap started it.</summary>
    public static void OnNewIntent(object intent)
    {
        if (intent is not null)
        {
            LastNotificationIntent = intent;
        }
    }

    public Task CheckIfValidAsync() => Task.CompletedTask;

    public Task<string> GetTokenAsync() => Task.FromResult(_token.Value);
}
