/*
 * Reports whether the always-on location permission is granted and can ask the user for it.
 */
using veldeRen.Application.Contracts;
using veldeRen.Services.Interfaces;
namespace veldeRen.Services;

[ExcludeFromCodeCoverage]
public class LocalizationPermissionsService : ILocalizationPermissionsService
{
    private readonly IPermissionsService _permissionsService;

    public LocalizationPermissionsService(IPermissionsService permissionsService)
    {
        _permissionsService = permissionsService;
    }

    /// <summary>
    /// Reads the current status first and requests only when it is not granted and
    /// requestIfNotAvailable is true. With false, a non-granted status returns false without a
    /// prompt. Only Granted counts as true.
    /// </summary>
    public async Task<bool> IsGrantedAsync(bool requestIfNotAvailable = true)
    {
        var status = await _permissionsService.GetPermissionsAsync<Permissions.LocationAlways>();
        if (status == PermissionStatus.Granted)
        {
            return true;
        }

        if (requestIfNotAvailable)
        {
            status = await _permissionsService.RequestPermissionAsync<Permissions.LocationAlways>();
        }

        return status == PermissionStatus.Granted;
    }
}
