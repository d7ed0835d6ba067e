/*
 * Backs the step where the user accepts the regulations and chooses how to secure the app.
 * Accepting saves the flag to settings and records the applicable regulation version in the
 * background. The commands either open the regulations web page, enable biometrics and continue to
 * SetPin, go to SetPin directly, or skip ahead by running backend initialization with
 * ConfigurationComplete. On initialization the app configurator runs before biometric availability
 * is read.
 */
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Contexts;
using veldeRen.Application.Contracts.Helpers;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Classes.Base;
using veldeRen.Configurators.Interfaces;
using veldeRen.Customs;
using veldeRen.Helpers;
using veldeRen.Navigation.Interfaces;
using Prism.Navigation;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.ViewModels.Configuration
{

    public class RegulationsAndSecurityVM : VeldeRenBindableBase
    {
        private readonly IBiometricsService _biometricsService;
        private readonly ISettings _settings;
        private readonly IRegulationsService _regulationsService;
        private readonly IAppConfigurator _appConfigurator;

        private bool _regulationsAccepted;
        public bool RegulationsAccepted
        {
            get => _regulationsAccepted;
            // Every change, including false, is written straight to settings. Only a true value
            // starts the version lookup.
            set
            {
                SetProperty(ref _regulationsAccepted, value);
                _settings.RegulationsAccepted = value;
                if (value)
                {
                    // we do not want to await it right now to not cause any delays or issues when the user wants to interact with the button
                    Task.Run(async () => _settings.AcceptedRegulationsFilename = await _regulationsService.GetApplicableRegulationVersionAsync());
                }
            }
        }

        private bool _biometricsAvailable;
        /// <summary>
        /// Set once in InitializeAsync from the biometrics service.
        /// </summary>
        public bool BiometricsAvailable
        {
            get => _biometricsAvailable;
            set => SetProperty(ref _biometricsAvailable, value);
        }

        public ApplicationCommand SkipConfigurationCommand { get; }

        public ApplicationCommand GoToRegulationsCommand { get; }

        public ApplicationCommand SetBiometricsCommand { get; }

        public ApplicationCommand SetPinCommand { get; }

        public RegulationsAndSecurityVM(
            IETollNavigationService navigationService,
            IBiometricsService biometricsService,
            ISettings settings,
            IAppSettingsService appSettingsService,
            IUserContext userContext,
            IBackendInitializationHelper backendInitializationHelper,
            [NotNull] IAppConfigurator appConfigurator,
            IRegulationsService regulationsService) : base()
        {
            _biometricsService = biometricsService;
            _settings = settings;
            _regulationsService = regulationsService;
            _appConfigurator = appConfigurator;

            // Skipping runs backend initialization instead of plain navigation, passes
            // ConfigurationComplete and cannot be cancelled.
            SkipConfigurationCommand = new ApplicationCommand(async () =>
            {
                await backendInitializationHelper.PerformBackendInitializationAsync("ConfigurationComplete", CancellationToken.None);
            });

            GoToRegulationsCommand = new ApplicationCommand(async () =>
            {
                // Opens the Website page. Its Url parameter is the APP_REGULATIONS_URL config
                // value.
                await navigationService.NavigateAsync("Website", NavigationParametersHelper.BuildParameters(
                    NavigationParametersHelper.ValueIs("Url", appSettingsService.GetConfigValue("APP_REGULATIONS_URL"))));
            });

            SetBiometricsCommand = new ApplicationCommand(async () =>
            {
                // If SetBiometricsAsync returns false, the user stays on this page. SetPin follows
                // only when enabling biometrics succeeded.
                bool biometricsSet = await userContext.SetBiometricsAsync(true);
                if (!biometricsSet) return;

                await navigationService.NavigateAsync("SetPin");
            });

            SetPinCommand = new ApplicationCommand(async () =>
            {
                await navigationService.NavigateAsync("SetPin");
            });
        }

        public override async System.Threading.Tasks.Task InitializeAsync(INavigationParameters parameters)
        {
            // Configuration is awaited before the biometrics check, and both finish before the
            // base initialization runs.
            await _appConfigurator.ConfigureAsync();
            BiometricsAvailable = await _biometricsService.BiometricsAvailableAsync();
            await base.InitializeAsync(parameters);
        }
    }
}
