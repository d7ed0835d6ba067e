/*
 * Decides whether regulations newer than the ones the user accepted exist, by comparing the stored
 * accepted value with a version read from remote configuration, and calls a registered callback
 * when they do.
 */
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Domain.Models.Common;

namespace veldeRen.Infrastructure.Services {
	public class RegulationsService : IRegulationsService {
		#region Dependencies
		private readonly IRemoteConfigurationService _remoteConfigurationService;
		private readonly ISettings _settings;
		private readonly IVersionCompareService _versionCompareService;
		#endregion

		#region Fields
		private Action? _newRegulationsAction;
		#endregion

		public RegulationsService(IRemoteConfigurationService remoteConfigurationService,
			ISettings settings,
			IVersionCompareService versionCompareService) {
			_remoteConfigurationService = remoteConfigurationService;
			_settings = settings;
			_versionCompareService = versionCompareService;
		}

		/// <summary>
		/// Replaces any earlier callback; without one, a newer version is still reported but
		/// nothing is invoked.
		/// </summary>
		public void Configure(Action newRegulationsExistsAction) => _newRegulationsAction = newRegulationsExistsAction;

		public async Task<bool> IsNewRegulationsExistsAsync() {
			string? currentRegulationsVersion = await GetApplicableRegulationVersionAsync();
			// An empty or missing remote version, or nothing accepted yet, yields false; the
			// callback runs only when the accepted value compares lower.
			if (!string.IsNullOrEmpty(currentRegulationsVersion) && _settings.AcceptedRegulationsFilename != null &&
				_versionCompareService.IsVersionLessThan(_settings.AcceptedRegulationsFilename, currentRegulationsVersion)) {
				_newRegulationsAction?.Invoke();
				return true;
			}

			return false;
		}

		public async Task<string?> GetApplicableRegulationVersionAsync() {
			// Any failure while reading remote configuration becomes null, which the check above
			// treats as no new regulations.
			try {
				return await _remoteConfigurationService.GetStringValueAsync("CurrentRegulationAndPolicy", "Version");
			}
			catch {
				return null;
			}
		}

		public async Task<RegulationUrls?> GetRegulationUrlsAsync() {
			return await _remoteConfigurationService.GetObjectValueAsync<RegulationUrls?>("CurrentRegulationAndPolicy", "Urls");
		}
	}
}
