/*
 * Supplies version information: a label built from the injected application version, an OS name
 * and DeviceInfo.VersionString, and a support check handed to the injected minimum-version
 * service.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Providers;
using Microsoft.Maui.Devices;

namespace veldeRen.Providers;

[ExcludeFromCodeCoverage]
public class VersioningProvider : IVersioningProvider
{
	#region Dependencies

	private IApplicationVersionProvider _applicationVersionProvider;
	private IMinimumSystemVersionService _minimumSystemVersionService;

	#endregion

	public VersioningProvider(
		IApplicationVersionProvider applicationVersionProvider,
		IMinimumSystemVersionService minimumSystemVersionService)
	{
		_applicationVersionProvider = applicationVersionProvider;
		_minimumSystemVersionService = minimumSystemVersionService;
	}

	/// <summary>
	/// Builds a label like "SPOE_JALSANOR/1.2.3 (Android 14)" from the app version and the OS
	/// version.
	/// </summary>
	public string GetCurrentSystemVersionString()
	{
		return $"SPOE_JALSANOR/{_applicationVersionProvider.Version} ({GetOperatingSystemName()} {DeviceInfo.VersionString})";
	}

	public bool VersionAllowed(string minimumAllowedVersion)
	{
		// No comparison happens here, so the result depends only on how the service judges the
		// given minimum string.
		return _minimumSystemVersionService.IsCurrentSystemVersionSupported(minimumAllowedVersion);
	}

	private string GetOperatingSystemName()
	{
		// Returns a fixed name, so the label's OS part always reads "Android".
		return "Android";
	}
}
