/*
 * Checks overlay permission synchronously or requests it asynchronously; each returns a bool.
 */
namespace veldeRen.Application.Contracts;

public interface IFloatingWindowPermissionsService
{
    Task<bool> RequestOverlayPermissionAsync();
    bool CheckOverlayPermission();
}
