// Stand-in for Plugin.Fingerprint.CrossFingerprint: answers as the phone's sensor does. The
// phone's state is set by the host: no finger enrolled unless a run says otherwise.
using Plugin.Fingerprint.Abstractions;

namespace Plugin.Fingerprint;

public static class CrossFingerprint
{
    private static readonly Lazy<IFingerprint> Implementation = new(() => new FingerprintImplementation());
    private static Func<object> _currentActivityResolver;

    public static IFingerprint Current => Implementation.Value;

    /// <summary>The phone's state: what the sensor reports.</summary>
    public static FingerprintAvailability SensorAvailability { get; set; } = FingerprintAvailability.NoFingerprint;

    /// <summary>The phone's state: whether the finger put on the sensor at the next prompt is an enrolled one.</summary>
    public static bool FingerMatches { get; set; } = true;

    /// <summary>Android: how the plugin finds the activity to show its prompt over.</summary>
    public static void SetCurrentActivityResolver(Func<object> resolver) => _currentActivityResolver = resolver;

    private sealed class FingerprintImplementation : IFingerprint
    {
        public async Task<bool> IsAvailableAsync(bool allowAlternativeAuthentication = false)
            => await GetAvailabilityAsync(allowAlternativeAuthentication) == FingerprintAvailability.Available;

        public Task<FingerprintAvailability> GetAvailabilityAsync(bool allowAlternativeAuthentication = false)
            => Task.FromResult(SensorAvailability);

        public async Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig, CancellationToken cancellationToken = default)
        {
            ArgumentNullException.ThrowIfNull(authRequestConfig);
            cancellationToken.ThrowIfCancellationRequested();

            if (!await IsAvailableAsync(authRequestConfig.AllowAlternativeAuthentication) || _currentActivityResolver?.Invoke() is null)
            {
                return new FingerprintAuthenticationResult { Status = FingerprintAuthenticationResultStatus.NotAvailable };
            }

            return new FingerprintAuthenticationResult
            {
                Status = FingerMatches ? FingerprintAuthenticationResultStatus.Succeeded : FingerprintAuthenticationResultStatus.Failed,
            };
        }
    }
}
