/*
 * Shows sents grouped by key and lets the user multi-select only sents whose vehicles share one
 * licence plate, then hands the grouped list back to the previous page. Data arrives either
 * through the navigation parameter in Initialize or from a backend refetch in RefreshListCommand,
 * and both paths rebuild SentListItems through PrepareSentListItems. Selection is kept in three
 * places: each item's IsSelected, the bound SelectedSentModels list, and
 * SelectedSentVehicleLicencePlateNumber, which also drives IsAnyItemSelected.
 * HandleSelectionChanged is where the view's selection is checked against the locked plate and
 * these values are brought back in line.
 */
using System.Collections.ObjectModel;
using Microsoft.Maui.Controls;
using veldeRen.Application.Contracts.Helpers;
using veldeRen.Application.Contracts.Wrappers;
using veldeRen.Classes.Base;
using veldeRen.Customs;
using veldeRen.Domain.Enums;
using veldeRen.Domain.Models.Backend.SENT;
using veldeRen.Helpers;
using veldeRen.Model.Sent;
using veldeRen.Navigation.Interfaces;
using Prism.Commands;
using Prism.Navigation;
using veldeRen.Resources;
using veldeRen.Resources.Localization;
using FluentValidation;

namespace veldeRen.ViewModels.Sent
{
    public class SelectableSentListVM : VeldeRenBindableBase
    {

        #region Fields

        private readonly IETollNavigationService _veldeRenNavigationService;
        private readonly IExecutionWrapper _executionWrapper;
        private readonly IBackendCommunicationHelper _backendCommunicationHelper;

        private IList<object> _selectedSentModels = new List<object>();
        private ObservableCollection<SelectableSentListItemGroup> _sentListItems = new ObservableCollection<SelectableSentListItemGroup>();
        private bool _isAnyItemSelected;
        private string _selectedSentVehicleLicencePlateNumber;

        #endregion

        #region NavigationKeys

        /// <summary>
        /// The same key is used both for the SentResult received on arrival and for the item list
        /// returned by ConfirmSelection.
        /// </summary>
        public static string SentListNavigationParameter => "SentList";

        #endregion

        #region Binded Properties

        public bool IsAnyItemSelected
        {
            get => _isAnyItemSelected;
            set
            {
                SetProperty(ref _isAnyItemSelected, value);
            }
        }

        public string SelectedSentVehicleLicencePlateNumber
        {
            get => _selectedSentVehicleLicencePlateNumber;
            set
            {
                SetProperty(ref _selectedSentVehicleLicencePlateNumber, value);
                // IsAnyItemSelected follows whether a plate is set, not how many items are chosen.
                IsAnyItemSelected = !string.IsNullOrEmpty(value);
            }
        }

        public IList<object> SelectedSentModels
        {
            get => _selectedSentModels;
            set
            {
                SetProperty(ref _selectedSentModels, value);
            }
        }

        public ObservableCollection<SelectableSentListItemGroup> SentListItems
        {
            get => _sentListItems;
            private set
            {
                SetProperty(ref _sentListItems, value);
            }
        }

        public ApplicationCommand RefreshListCommand { get; }

        public ApplicationCommand ConfirmSelectionCommand { get; set; }

        public ApplicationCommand<IList<object>> SelectedSentsChangedCommand { get; }

        public ApplicationCommand<SelectableSentModel> ShowDetailsCommand { get; }

        #endregion

        #region Constructors

        public SelectableSentListVM(
            IBackendCommunicationHelper backendCommunicationHelper,
            IETollNavigationService veldeRenNavigationService,
            IExecutionWrapper executionWrapper)
        {
            _veldeRenNavigationService = veldeRenNavigationService;
            _executionWrapper = executionWrapper;
            _backendCommunicationHelper = backendCommunicationHelper;

            RefreshListCommand = new ApplicationCommand(async () => await Refresh());
            ConfirmSelectionCommand = new ApplicationCommand(ConfirmSelection);
            SelectedSentsChangedCommand = new ApplicationCommand<IList<object>>(HandleSelectionChanged);
            ShowDetailsCommand = new ApplicationCommand<SelectableSentModel>(async (sentItem) => await ShowDetails(sentItem));
        }

        #endregion

        #region Overrides

        public override void Initialize(INavigationParameters parameters)
        {
            // A null SentResult builds an empty collection in PrepareSentListItems rather than
            // failing.
            PrepareSentListItems(parameters.GetValue<SentResult>(SentListNavigationParameter));
            base.Initialize(parameters);
        }

        #endregion

        #region Commands

        private void HandleSelectionChanged(IList<object> selectedSentItems)
        {
            // Every element the view sends must be a SelectableSentModel, or Cast throws.
            var selectedItems = selectedSentItems.Cast<SelectableSentModel>().ToList();
            // A selection that mixes plates is not trimmed; it is cleared entirely. Example: with
            // plate "A" locked, adding a sent with plate "B" clears everything and unlocks the
            // plate, so the next pick starts fresh.
            if (selectedItems.Count == 0 || HasIncompatibleLicensePlates(selectedItems))
            {
                ResetSelectionState();
                return;
            }

            UpdateSelectionAndLicensePlate(selectedItems);
        }
        private bool HasIncompatibleLicensePlates(List<SelectableSentModel> selectedSents)
        {
            // While no plate is locked, any batch is accepted whole, even one with mixed plates,
            // and the plate is then taken from its first item.
            if (SelectedSentVehicleLicencePlateNumber is null)
            {
                return false;
            }

            // Once a plate is locked, a sent without a Vehicle compares as null and so counts as
            // incompatible.
            return selectedSents.Any(x => x.SentModel.Vehicle?.LicensePlateNumber != SelectedSentVehicleLicencePlateNumber);
        }

        private void ResetSelectionState()
        {
            ClearSelection();
            // The list is cleared in place rather than replaced, so the property keeps holding the
            // same instance.
            SelectedSentModels.Clear();
            SelectedSentVehicleLicencePlateNumber = null;
        }

        private void UpdateSelectionAndLicensePlate(List<SelectableSentModel> selectedSents)
        {
            UpdateSelection(selectedSents);

            // Index 0 exists because the caller already rejected an empty selection. If that item
            // has no vehicle, the previously locked plate stays as it was.
            var vehicle = selectedSents[0].SentModel.Vehicle;
            if (vehicle is not null)
            {
                SelectedSentVehicleLicencePlateNumber = vehicle.LicensePlateNumber;
            }
        }

        private async Task Refresh()
        {
            SentResult sentResult = null;
            // The plate lock is dropped before fetching; PrepareSentListItems then resets
            // IsAnyItemSelected.
            SelectedSentVehicleLicencePlateNumber = null;

            await _executionWrapper.ExecuteWithNetworkRequiredAsync(async () =>
            {
                // Requests data with the enum's default value. sentResult stays null unless this
                // callback assigns it, and a null result empties the list.
                var result = await _backendCommunicationHelper.GetSentAsync(default(SentGroupType));
                sentResult = result;
            }, true, null, false, false, false, false);

            PrepareSentListItems(sentResult);
        }

        private async Task ShowDetails(SelectableSentModel sentModel)
        {
            if (sentModel == null)
            {
                return;
            }

            // Passes the underlying SentModel under "SentDetails", the same key SentMapVM reads.
            await _veldeRenNavigationService.NavigateAsync(DetailsVM.NavigationId, NavigationParametersHelper.BuildParameters(
                        NavigationParametersHelper.ValueIs("SentDetails", sentModel.SentModel)), false, false, false, false, null, false);
        }

        private async void ConfirmSelection()
        {
            // Returns all groups, not only the selected items; the receiver tells the chosen items
            // apart by each item's IsSelected.
            await _veldeRenNavigationService.GoBackAsync(new NavigationParameters
            {
                { SentListNavigationParameter, _sentListItems.ToList() }
            }, false, false);
        }

        #endregion

        #region Privates

        private void PrepareSentListItems(SentResult sentResult)
        {
            IsAnyItemSelected = false;

            if (sentResult?.Data != null)
            {
                // Each entry's Key becomes the group header and its Value the group's items, each
                // wrapped unselected. Replacing the whole collection discards any earlier
                // IsSelected flags.
                SentListItems = new ObservableCollection<SelectableSentListItemGroup>(sentResult.Data.Select(item => new SelectableSentListItemGroup(item.Key, item.Value.Select(x => new SelectableSentModel()
                {
                    IsSelected = false,
                    SentModel = x
                }).ToList())));
            }
            else
            {
                SentListItems = new ObservableCollection<SelectableSentListItemGroup>();
            }
        }

        private void UpdateSelection(List<SelectableSentModel> selectedItems)
        {
            foreach (var group in _sentListItems)
            {
                foreach (var item in group)
                {
                    // Each item's flag is set by checking whether it appears in the incoming list,
                    // so items no longer selected are switched off in the same pass.
                    item.IsSelected = selectedItems.Contains(item);
                }
            }
        }

        private void ClearSelection()
        {
            foreach (var group in _sentListItems)
            {
                foreach (var item in group)
                {
                    item.IsSelected = false;
                }
            }
        }

        #endregion
    }
}
