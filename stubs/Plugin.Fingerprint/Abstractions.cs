// Stand-in for Plugin.Fingerprint.Abstractions: the fingerprint API's types.
namespace Plugin.Fingerprint.Abstractions;

public enum FingerprintAvailability
{
    /// <summary>A sensor with an enrolled finger.</summary>
    Available,

    /// <summary>No fingerprint sensor.</summary>
    NoSensor,

    /// <summary>A sensor, but no finger enrolled.</summary>
    NoFingerprint,

    /// <summary>Biometrics can't be used and no fallback (PIN, pattern) is set.</summary>
    NoFallback,
}

public enum FingerprintAuthenticationResultStatus
{
    Succeeded,
    Failed,
    NotAvailable,
}

public class FingerprintAuthenticationResult
{
    public FingerprintAuthenticationResultStatus Status { get; set; }

    public bool Authenticated => Status == FingerprintAuthenticationResultStatus.Succeeded;
}

public class AuthenticationRequestConfiguration
{
    public AuthenticationRequestConfiguration(string title, string reason)
    {
        Title = title;
        Reason = reason;
    }

    /// <summary>The prompt's title.</summary>
    public string Title { get; }

    /// <summary>Why the app asks.</summary>
    public string Reason { get; }

    /// <summary>Whether the device PIN/pattern may stand in for the finger.</summary>
    public bool AllowAlternativeAuthentication { get; set; }
}

public interface IFingerprint
{
    Task<bool> IsAvailableAsync(bool allowAlternativeAuthentication = false);

    Task<FingerprintAvailability> GetAvailabilityAsync(bool allowAlternativeAuthentication = false);

    Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig, CancellationToken cancellationToken = default);
}
