/*
 * Runs the "new version available" screen. InitializeAsync replaces the page's back-button
 * behaviour with an empty action, and OnNavigatedFrom removes it again, so the two calls form a
 * pair for each visit. InitializeAsync takes a VersionCheckResult from the navigation parameters,
 * or asks the version check service for one, and chooses the description text by
 * IsVersionCritical. Skipping records the current version as accepted and then leaves the page.
 * Updating opens the app's store page.
 */
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Classes.Base;
using veldeRen.Customs;
using veldeRen.Domain.Models.AppVersionCheck;
using veldeRen.Navigation.Interfaces;
using veldeRen.Resources.Localization;
using veldeRen.Services.Interfaces;
using Prism.Navigation;

namespace veldeRen.ViewModels.Common;

public class NewVersionExistsVM : VeldeRenBindableBase
{
    /// <summary>
    /// This service is used only when no result arrives through navigation.
    /// </summary>
    private readonly IAppVersionCheckService _appVersionCheckService;
    private readonly IPageBehaviorService _pageBehaviorService;
    private string _descriptionText;
    private VersionCheckResult _versionCheckResult;

    public NewVersionExistsVM(
        IAppVersionCheckService appVersionCheckService,
        ISettings settings,
        IApplicationStoreService applicationStoreService,
        IETollNavigationService veldeRenNavigationService,
        IPageBehaviorService pageBehaviorService)
    {
        _appVersionCheckService = appVersionCheckService;
        _pageBehaviorService = pageBehaviorService;

        SkipUpdateCommand = new ApplicationCommand(async () =>
        {
            // The accepted version is saved only when a result exists, but the navigation below
            // runs either way.
            if (VersionCheckResult != null)
            {
                settings.AcceptedVersion = VersionCheckResult.CurrentVersion;
            }

            // With only this page on the stack there is nothing to go back to, so it navigates
            // forward to StartupActions instead. For example, a stack of [NewVersionExists] goes
            // to StartupActions, while [Home, NewVersionExists] returns to Home. A null stack
            // makes the comparison false, so GoBackAsync is chosen.
            if (veldeRenNavigationService.GetNavigationStack()?.Count == 1)
            {
                await veldeRenNavigationService.NavigateAsync("StartupActions");
            }
            else
            {
                await veldeRenNavigationService.GoBackAsync();
            }
        });

        UpdateCommand = new ApplicationCommand(async () =>
        {
            await applicationStoreService.OpenAppInStoreAsync();
        });
    }

    public string DescriptionText
    {
        get => _descriptionText;
        set => SetProperty(ref _descriptionText, value);
    }

    public VersionCheckResult VersionCheckResult
    {
        get => _versionCheckResult;
        set => SetProperty(ref _versionCheckResult, value);
    }

    public ApplicationCommand SkipUpdateCommand { get; }
    
    public ApplicationCommand UpdateCommand { get; set; }

    public override async Task InitializeAsync([NotNull] INavigationParameters parameters)
    {
        // The empty action makes the back button do nothing while this page is shown. It stays in
        // place until OnNavigatedFrom removes it.
        _pageBehaviorService.InsertPageCustomBackButtonAction(() => { });

        // The key is the property name, "VersionCheckResult". A result supplied by the caller
        // avoids a second service call.
        if (parameters.ContainsKey(nameof(VersionCheckResult)))
        {
            VersionCheckResult = parameters.GetValue<VersionCheckResult>(nameof(VersionCheckResult));
        }
        else
        {
            VersionCheckResult = await _appVersionCheckService.IsNewVersionExistsAsync();
        }

        // If the service returns null, DescriptionText stays unset.
        if (VersionCheckResult != null)
        {
            DescriptionText = VersionCheckResult.IsVersionCritical ? Localization.ToGetLatestFeaturesAndImprovementsDownloadTheLatestVersionNow : Localization.ByDownloadingLatestVersionYouGetLatestFunctionalitiesImprovementsAndFixes;
        }

        await base.InitializeAsync(parameters);
    }

    public override void OnNavigatedFrom(INavigationParameters parameters)
    {
        // This removes the empty back action installed in InitializeAsync.
        _pageBehaviorService.RemovePageCustomBackButtonAction();
        base.OnNavigatedFrom(parameters);
    }
}
