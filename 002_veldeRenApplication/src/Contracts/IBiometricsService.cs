/*
 * Runs biometric authentication and reports availability or a blocked-or-unconfigured state.
 */
namespace veldeRen.Application.Contracts;

public interface IBiometricsService
{
    Task<bool> AuthenticateAsync();
    Task<bool> BiometricsAvailableAsync();
    Task<bool> BiometricsBlockedOrNotConfiguredAsync();
}
