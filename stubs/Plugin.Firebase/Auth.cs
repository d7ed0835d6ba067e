// Stand-in for Plugin.Firebase.Auth: the app's Firebase user, signed in anonymously.
namespace Plugin.Firebase.Auth;

public interface IFirebaseUser
{
    string Uid { get; }
}

public interface IFirebaseAuth
{
    /// <summary>The signed-in user, or null before sign-in.</summary>
    IFirebaseUser CurrentUser { get; }

    Task<IFirebaseUser> SignInAnonymouslyAsync();
}

public static class CrossFirebaseAuth
{
    private static readonly Lazy<IFirebaseAuth> Implementation = new(() => new FirebaseAuthImplementation());

    public static IFirebaseAuth Current => Implementation.Value;
}

internal sealed class FirebaseAuthImplementation : IFirebaseAuth
{
    private sealed record FirebaseUser(string Uid) : IFirebaseUser;

    public IFirebaseUser CurrentUser { get; private set; }

    public Task<IFirebaseUser> SignInAnonymouslyAsync()
    {
        // The uid is a local GUID cut to 28 characters and lasts only for this process, whereas
        // Firebase issues it server-side and keeps it across restarts.
        CurrentUser ??= new FirebaseUser(Guid.NewGuid().ToString("N")[..28]);
        return Task.FromResult(CurrentUser);
    }
}
