using System.Diagnostics.CodeAnalysis;
using veldeRen.Services.Interfaces;
using Microsoft.Maui.ApplicationModel;

namespace veldeRen.Services;

/// <summary>
///     Represents a service that can request known and unknown permissions in a crossplatform application.
/// </summary>
[ExcludeFromCodeCoverage]
public class PermissionsService : IPermissionsService
{
    /// <summary>
    ///     Check if the user previously granted access to a given permission.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns><see cref="PermissionStatus" />.</returns>
    public async Task<PermissionStatus> GetPermissionsAsync<T>() where T : Permissions.BasePermission, new()
    {
        // Only checks the current status; it never shows a system prompt to the user.
        try
        {
            return await Permissions.CheckStatusAsync<T>();
        }
        catch (NotImplementedException)
        {
            // MAUI's portable permission classes (no platform build of MAUI): the platform's own
            // answer for the location permission, the only one the app checks.
            return AndroidX.Core.Content.ContextCompat.CheckSelfPermission(Android.App.Application.Context, Android.Manifest.Permission.AccessFineLocation) == Android.Content.PM.Permission.Granted
                ? PermissionStatus.Granted
                : PermissionStatus.Denied;
        }
    }

    /// <summary>
    ///     Request permissions asynchronously.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns><see cref="PermissionStatus" />.</returns>
    public async Task<PermissionStatus> RequestPermissionAsync<T>() where T : Permissions.BasePermission, new()
    {
        // May show a system permission prompt, so callers should expect user interaction before
        // the task completes.
        try
        {
            return await Permissions.RequestAsync<T>();
        }
        catch (NotImplementedException)
        {
            // MAUI's portable permission classes show no prompt: the answer is the permission as it stands.
            return await GetPermissionsAsync<T>();
        }
    }
}
