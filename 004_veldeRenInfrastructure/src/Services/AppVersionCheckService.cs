/*
 * Decides whether the user should be told about a newer or required app build by comparing the
 * installed build with version data read from remote configuration under the system name.
 * Configure must run first to set that name and the callback. Without a name, or without remote
 * VersionInfo that has a LatestVersion, the default result comes back untouched.
 * IsNewerVersionAvailable records any newer build. The returned result flags only versions the
 * user has not accepted, or critical ones, and the callback fires whenever an update is flagged.
 */
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Domain.Models.AppVersionCheck;
using System;
using System.Globalization;
using System.Threading.Tasks;

namespace veldeRen.Infrastructure.Services
{
    public class AppVersionCheckService : IAppVersionCheckService
    {
        private readonly IRemoteConfigurationService _remoteConfigurationService;
        private readonly IApplicationVersionProvider _applicationVersionProvider;
        private readonly IVersionCompareService _versionCompareService;
        private readonly ISettings _settings;

        private Action _newVersionExistsAction;
        private string _systemName;

        public AppVersionCheckService(IRemoteConfigurationService remoteConfigurationService, IApplicationVersionProvider applicationVersionProvider, IVersionCompareService versionCompareService, ISettings settings)
        {
            _remoteConfigurationService = remoteConfigurationService;
            _applicationVersionProvider = applicationVersionProvider;
            _versionCompareService = versionCompareService;
            _settings = settings;
        }

        public bool IsNewerVersionAvailable { get; private set; } = false;

        public void Configure(Action newVersionExistsAction, string systemName)
        {
            _newVersionExistsAction = newVersionExistsAction;
            _systemName = systemName;
        }

        public async Task<VersionCheckResult> IsNewVersionExistsAsync()
        {
            var result = new VersionCheckResult();

            if (string.IsNullOrWhiteSpace(_systemName))
            {
                return result;
            }

            if (await _remoteConfigurationService.GetObjectValueAsync<VersionInfo>(_systemName) is not VersionInfo versionStatus
                || string.IsNullOrWhiteSpace(versionStatus.LatestVersion))
            {
                return result;
            }

            var currentBuild = _applicationVersionProvider.Build;
            // LatestVersion must be a plain integer string: the invariant culture keeps parsing
            // independent of the device locale, and non-numeric text throws here.
            var latestVersionInt = int.Parse(versionStatus.LatestVersion, CultureInfo.InvariantCulture);

            // CurrentVersion receives the remote latest version, not the installed build.
            result.CurrentVersion = latestVersionInt;

            // new version exists
            if (_versionCompareService.IsBuildNumberLessThan(currentBuild, versionStatus.LatestVersion))
            {
                IsNewerVersionAvailable = true;
                // Acceptance suppresses the prompt only up to the accepted number. With latest
                // 125, accepted 120 prompts and accepted 125 does not, though
                // IsNewerVersionAvailable stays true in both cases.
                if (_settings.AcceptedVersion < latestVersionInt || _settings.AcceptedVersion is null)
                {
                    result.IsNewVersionExists = true;
                }
            }
            else
            {
                IsNewerVersionAvailable = false;
            }

            // current version is critical and update is required
            if (versionStatus.CriticalVersion is not null && _versionCompareService.IsBuildNumberLessThan(currentBuild, versionStatus.CriticalVersion))
            {
                result.IsNewVersionExists = true;
                result.IsVersionCritical = true;
            }

            if (result.IsNewVersionExists)
            {
                _newVersionExistsAction?.Invoke();
            }

            return result;
        }
    }
}
