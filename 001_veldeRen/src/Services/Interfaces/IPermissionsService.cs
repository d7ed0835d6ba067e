/*
 * Declares generic permission requests and status checks for MAUI, where T must be a
 * BasePermission subclass with a parameterless constructor.
 */
using Microsoft.Maui.ApplicationModel;
using static Microsoft.Maui.ApplicationModel.Permissions;
using System.Threading.Tasks;

namespace veldeRen.Services.Interfaces
{
	public interface IPermissionsService
	{
		Task<PermissionStatus> RequestPermissionAsync<T>() where T : BasePermission, new();
		Task<PermissionStatus> GetPermissionsAsync<T>() where T : BasePermission, new();
	}
}
