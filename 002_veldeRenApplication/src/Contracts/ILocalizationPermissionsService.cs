/*
 * Reports whether the permission is granted, by default requesting it when it is not available.
 */
namespace veldeRen.Application.Contracts;

public interface ILocalizationPermissionsService
{
    Task<bool> IsGrantedAsync(bool requestIfNotAvailable = true);
}
