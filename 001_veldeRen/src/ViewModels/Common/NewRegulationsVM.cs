/*
 * Shows a notice of changed regulations that the user leaves by accepting them. Accepting saves
 * the applicable regulation version into settings and goes back, while a second command opens the
 * regulations in the website page. The regulations address is fetched in InitializeAsync and read
 * by that command only when it runs. While the page is shown, its custom back button action is an
 * empty delegate, registered on arrival and removed on leaving.
 */
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.Contracts.Providers;
using veldeRen.Classes.Base;
using veldeRen.Customs;
using veldeRen.Helpers;
using veldeRen.Navigation.Interfaces;
using veldeRen.Services.Interfaces;
using Prism.Navigation;
using System.Threading.Tasks;

namespace veldeRen.ViewModels.Common
{
    public class NewRegulationsVM : VeldeRenBindableBase
    {
        #region - Private fields -
        
        private readonly IPageBehaviorService _pageBehaviorService;
        private readonly IRegulationsUrlProvider _regulationsUrlProvider;
        
        /// <summary>
        /// Null until InitializeAsync finishes. GoToRegulationsCommand passes whatever value it
        /// holds when run.
        /// </summary>
        private string _regulationsUrl;

        #endregion

        #region - Public properties -

        public ApplicationCommand GoToRegulationsCommand
        {
            get;
            init;
        }
        
        public ApplicationCommand AcceptRegulationsCommand
        {
            get;
            init;
        }

        #endregion        
        
        #region - Constructors -

        /// <summary>
        /// Both commands are created here and capture the navigation service, regulations service
        /// and settings directly, so only the page behavior service and URL provider are kept as
        /// fields.
        /// </summary>
        public NewRegulationsVM(IETollNavigationService veldeRenNavigationService,
            IRegulationsService regulationsService,
            ISettings settings,
            IPageBehaviorService pageBehaviorService, 
            IRegulationsUrlProvider regulationsUrlProvider)
        {
            _pageBehaviorService = pageBehaviorService;
            _regulationsUrlProvider = regulationsUrlProvider;
            
            AcceptRegulationsCommand = new ApplicationCommand(async () =>
            {
                // The version is stored before GoBackAsync is awaited. If fetching the version
                // throws, the page does not go back.
                settings.AcceptedRegulationsFilename = await regulationsService.GetApplicableRegulationVersionAsync();
                await veldeRenNavigationService.GoBackAsync();
            });

            GoToRegulationsCommand = new ApplicationCommand(async () =>
            {
                // The URL goes in under the "Url" key of the parameters passed to the Website
                // page.
                await veldeRenNavigationService.NavigateAsync("Website",
                    NavigationParametersHelper.BuildParameters(
                        NavigationParametersHelper.ValueIs("Url", _regulationsUrl)));
            });
        }

        #endregion

        #region - Actions -

        #endregion

        #region - Events -

        #endregion

        #region - Implementations -
        
        /// <inheritdoc/>
        public override async Task InitializeAsync(INavigationParameters parameters)
        {
            _regulationsUrl = await _regulationsUrlProvider.GetRegulationsUrlAsync();
            await base.InitializeAsync(parameters);
        }

        /// <inheritdoc />
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            // Registers an empty delegate as the custom back action, so a back press routed
            // through the page behavior service does nothing. Leaving the page then goes through
            // AcceptRegulationsCommand.
            _pageBehaviorService.InsertPageCustomBackButtonAction(() => { });
        }

        /// <inheritdoc />
        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            // Remove the custom back button action
            _pageBehaviorService.RemovePageCustomBackButtonAction();
            base.OnNavigatedFrom(parameters);
        }
        

        #endregion

    }
}
