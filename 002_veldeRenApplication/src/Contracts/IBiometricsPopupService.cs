/*
 * Shows a popup for when biometrics are blocked or not configured.
 */
namespace veldeRen.Application.Contracts;

public interface IBiometricsPopupService
{
    Task ShowBiometricsBlockedOrNotConfiguredAsync();
}
