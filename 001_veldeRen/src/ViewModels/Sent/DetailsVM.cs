/*
 * Shows a single sent item that arrives through page navigation and offers a command that opens
 * its map page. Initialize reads a SentModel stored under the "SentDetails" key into SentDetails,
 * and SetProperty raises change notifications for bindings. The map command passes that same
 * object forward under the same key, so it needs Initialize to have run with the parameter first.
 */
using System.Collections.ObjectModel;
using Prism.Common;
using Prism.Navigation;
using veldeRen.Classes.Base;
using veldeRen.Customs;
using veldeRen.Domain.Enums.Common;
using veldeRen.Domain.Models.Backend.SENT;
using veldeRen.Helpers;
using veldeRen.Model.Common.Map;
using veldeRen.Navigation.Interfaces;

namespace veldeRen.ViewModels.Sent
{
    public class DetailsVM : VeldeRenBindableBase
    {
        /// <summary>
        /// The new modifier hides the base class's static NavigationId, and the instance override
        /// returns this value as the page's navigation key.
        /// </summary>
        public static new string NavigationId => "SentDetails";
        public override string NavigationIdentifier => NavigationId;
        private SentModel _sentDetails = null;
        public SentModel SentDetails
        {
            get => _sentDetails;
            set => SetProperty(ref _sentDetails, value);
        }
        
        public ObservableCollection<MapLocation> MapLocations { get; init; } = [];

        public ApplicationCommand GoToMapWithLocationsCommand { get; }

        public DetailsVM(IETollNavigationService veldeRenNavigationService)
        {
            GoToMapWithLocationsCommand = new ApplicationCommand(async () =>
            {
                // Until details have arrived the command does nothing, so the map page is never
                // sent a null model.
                if (SentDetails != null)
                {
                    await veldeRenNavigationService.NavigateAsync(SentMapVM.NavigationId, NavigationParametersHelper.BuildParameters(
                        NavigationParametersHelper.ValueIs("SentDetails", SentDetails)));
                }
            });
        }

        public override void Initialize(INavigationParameters parameters)
        {
            // Without this key SentDetails keeps its earlier value, which is null on first open,
            // rather than being cleared.
            if (parameters.ContainsKey("SentDetails"))
            {
                SentDetails = parameters.GetValue<SentModel>("SentDetails");
            }
            base.Initialize(parameters);
        }
    }
}
