/*
 * Shows the active sent items and lets the user pick available sent items to activate, as long as
 * all of them belong to one vehicle plate. RefreshSentItems rebuilds both lists from the sent list
 * provider. It runs on initialization and whenever SentListUpdated fires while the page is shown.
 * Each selection change goes through HandleAvailableSentsSelection. It either drops a newly picked
 * item whose plate does not match the current plate, or syncs the IsSelected flags, the activate
 * button and the plate. Activation is confirmed in a popup, sent to the sent service with the
 * selection and plate, then the selection is cleared and SentListUpdated is published.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Core.Extensions;
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Helpers;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.Contracts.Providers;
using veldeRen.Application.Contracts.Wrappers;
using veldeRen.Classes.Base;
using veldeRen.Customs;
using veldeRen.Domain.Enums;
using veldeRen.Domain.Enums.Common;
using veldeRen.Domain.Models;
using veldeRen.Domain.Models.Backend.SENT;
using veldeRen.Domain.Models.RideConfiguration;
using veldeRen.Events.Sent;
using veldeRen.Helpers;
using veldeRen.Model.Sent;
using veldeRen.Navigation.Interfaces;
using veldeRen.Popups.Interfaces;
using Prism.Events;
using Prism.Navigation;
using SentStatus = veldeRen.Domain.Enums.SentStatus;
using veldeRen.Resources.Localization;

namespace veldeRen.ViewModels.Sent;

public class ListOfActiveVM : VeldeRenBindableBase
{
    public static string NavigationId => "ListOfActiveSent";

    public override string NavigationIdentifier => NavigationId;

    /// <summary>
    /// Bound to the view's multi-selection; its entries are cast to SelectableSentModel elsewhere,
    /// so any other item type would make the cast throw. It becomes null after a successful
    /// activation.
    /// </summary>
    public IList<object> SelectedAvailableSents
    {
        get => _selectedAvailableSents;
        set => SetProperty(ref _selectedAvailableSents, value);
    }

    public ObservableCollection<SentList> ActiveSentItems
    {
        get => _activeSentItems;
        set => SetProperty(ref _activeSentItems, value);
    }

    /// <summary>
    /// Plate that every selected available item must share; null means no plate restriction. After
    /// a refresh it holds the Name of the first active group.
    /// </summary>
    public string SelectedAvailableSentVehicleLicencePlateNumber
    {
        get => _selectedAvailableSentVehicleLicencePlateNumber;
        set => SetProperty(ref _selectedAvailableSentVehicleLicencePlateNumber, value);
    }

    public bool ActivateButtonEnabled
    {
        get => _activateButtonEnabled;
        set => SetProperty(ref _activateButtonEnabled, value);
    }

    public bool IsListRefreshing
    {
        get => _isListRefreshing;
        set => SetProperty(ref _isListRefreshing, value);
    }

    public ObservableCollection<SelectableSentListItemGroup> AvailableSentListItemGroups
    {
        get => _availableSentListItemGroups;
        set => SetProperty(ref _availableSentListItemGroups, value);
    }

    /// <inheritdoc cref="ApplicationCommand"/>
    public ApplicationCommand<SentItem> OpenSentDetailsCommand { get; }

    /// <inheritdoc cref="ApplicationCommand"/>
    public ApplicationCommand ActivateCommand { get; }

    /// <inheritdoc cref="ApplicationCommand"/>
    public ApplicationCommand SelectedAvailableSentsChangedCommand { get; }

    /// <inheritdoc cref="ApplicationCommand"/>
    public ApplicationCommand GoBackCommand { get; }

    /// <summary>
    /// Only the services used outside the command lambdas are kept in fields; the ride popups and
    /// navigation services live only inside the lambdas that use them.
    /// </summary>
    public ListOfActiveVM(
        IETollNavigationService veldeRenNavigationService,
        [NotNull] ISentListProvider sentListProvider,
        IETollPopupNavigationService popupNavigation,
        IGenericPopupCreator genericPopupCreator,
        ISentService sentService,
        IEventAggregator eventAggregator,
        IRidePopupsService ridePopupsService,
        IMapper mapper)
    {
        _sentListProvider = sentListProvider;
        _popupNavigation = popupNavigation;
        _genericPopupCreator = genericPopupCreator;
        _sentService = sentService;
        _eventAggregator = eventAggregator;
        _mapper = mapper;

        OpenSentDetailsCommand = new ApplicationCommand<SentItem>(async (sentItem) =>
        {
            await ridePopupsService.ShowSentDetailsActionsAsync(sentItem);
        });

        SelectedAvailableSentsChangedCommand =
            new ApplicationCommand(HandleAvailableSentsSelection);

        ActivateCommand = new ApplicationCommand(HandleSentActivation);

        GoBackCommand = new ApplicationCommand(async () =>
        {
            await veldeRenNavigationService.GoBackAsync(null);
        });
    }

    /// <summary>
    /// Loads both lists once before base initialization, so they are populated before the page is
    /// first shown.
    /// </summary>
    public override void Initialize(INavigationParameters parameters)
    {
        RefreshSentItems();

        base.Initialize(parameters);
    }

    /// <summary>
    /// A new subscription is made on every arrival and its token is kept, so OnNavigatedFrom can
    /// remove exactly this one. Because of ThreadOption.BackgroundThread, RefreshSentItems then
    /// runs off the UI thread and replaces the bound collections there.
    /// </summary>
    public override void OnNavigatedTo(INavigationParameters parameters)
    {
        _sentListUpdatedToken =
            _eventAggregator.GetEvent<SentListUpdated>().Subscribe(RefreshSentItems, ThreadOption.BackgroundThread);

        base.OnNavigatedTo(parameters);
    }

    public override void OnNavigatedFrom(INavigationParameters parameters)
    {
        _eventAggregator.GetEvent<SentListUpdated>().Unsubscribe(_sentListUpdatedToken);

        base.OnNavigatedFrom(parameters);
    }

    /// <summary>
    /// Example: the plate is "AB" and the user adds an item whose vehicle plate is "CD". That item
    /// is removed from the selection and the method returns, so the flags, button and plate keep
    /// their previous state for this change.
    /// </summary>
    private void HandleAvailableSentsSelection()
    {
        var selectedSents = GetSelectedSentsAsList();

        if (HasIncompatibleLicensePlate(selectedSents))
        {
            RemoveIncompatibleSelection(selectedSents);

            return;
        }

        UpdateSelectionState(selectedSents);
    }

    private List<SelectableSentModel> GetSelectedSentsAsList()
    {
        return SelectedAvailableSents?
                   .Cast<SelectableSentModel>()
                   .ToList() ??
               [];
    }

    /// <summary>
    /// With no current plate, any selection is accepted. An item with no Vehicle yields a null
    /// plate, which differs from any non-null plate, so it counts as incompatible.
    /// </summary>
    private bool HasIncompatibleLicensePlate(List<SelectableSentModel> selectedSents)
    {
        if (SelectedAvailableSentVehicleLicencePlateNumber == null)
        {
            return false;
        }

        return selectedSents
            .Any(x => x.SentModel.Vehicle?.LicensePlateNumber != SelectedAvailableSentVehicleLicencePlateNumber);
    }

    /// <summary>
    /// Removes only the first mismatching item. First cannot throw here because this runs only
    /// after HasIncompatibleLicensePlate found a match.
    /// </summary>
    private void RemoveIncompatibleSelection(List<SelectableSentModel> selectedSents)
    {
        var toRemove =
            selectedSents
                .First(x => x.SentModel.Vehicle?.LicensePlateNumber != SelectedAvailableSentVehicleLicencePlateNumber);
        SelectedAvailableSents?.Remove(toRemove);
    }

    /// <summary>
    /// The plate is updated last, so HasIncompatibleLicensePlate checks the next selection change
    /// against the plate chosen here.
    /// </summary>
    private void UpdateSelectionState(List<SelectableSentModel> selectedSents)
    {
        UpdateSelection();
        RefreshActivateButtonState();
        UpdateSelectedLicensePlate(selectedSents);
    }

    /// <summary>
    /// When the selection empties, the plate reverts to the value saved at the last refresh, which
    /// is null if there were no active groups, and that lifts the restriction. Otherwise the first
    /// selected item's plate becomes the current plate.
    /// </summary>
    private void UpdateSelectedLicensePlate(List<SelectableSentModel> selectedSents)
    {
        SelectedAvailableSentVehicleLicencePlateNumber = selectedSents.Count == 0
            ? _initialAvailablePlateNumber
            : selectedSents[0]?.SentModel.Vehicle?.LicensePlateNumber; 
    }

    /// <summary>
    /// The activation is handed to the popup as its action together with the localized labels, so
    /// nothing is sent to the service when the popup is shown.
    /// </summary>
    private async Task HandleSentActivation()
    {
        await _popupNavigation.PushAsync(
            _genericPopupCreator.Create(
                async () =>
                {
                    await ActivateSelectedSents();
                },
                Localization.Confirm,
                Localization.Revert,
                Localization.Attention,
                Localization.DoYouWantToAddSelectedSentToTrip
            )
        );
    }

    /// <summary>
    /// IsListRefreshing brackets the service call and is reset in finally even if activation
    /// throws. In that case the exception skips ResetSelectionState, so the selection stays as it
    /// was.
    /// </summary>
    private async Task ActivateSelectedSents()
    {
        try
        {
            IsListRefreshing = true;

            var selectedSents = MapSelectedSentsToSentItems();

            await _sentService.ActivateSentAsync(selectedSents, SelectedAvailableSentVehicleLicencePlateNumber);

            ResetSelectionState();

            NotifyListUpdated();
        }
        finally
        {
            IsListRefreshing = false;
        }
    }

    /// <summary>
    /// Unwraps each selection entry to its SentModel and maps the list to SentItem with AutoMapper;
    /// a null selection maps an empty list.
    /// </summary>
    private IList<SentItem> MapSelectedSentsToSentItems()
    {
        var sentModels = SelectedAvailableSents?.
                             Cast<SelectableSentModel>().
                             Select(x => x.SentModel).
                             ToList()
                         ?? [];

        return _mapper.Map<IList<SentItem>>(sentModels);
    }

    /// <summary>
    /// Only the selection and button are reset. The IsSelected flags on the existing items are not
    /// touched here.
    /// </summary>
    private void ResetSelectionState()
    {
        SelectedAvailableSents = null;

        RefreshActivateButtonState();
    }

    /// <summary>
    /// This is the same event this view model subscribes to, so while the page is shown it also
    /// triggers this page's own RefreshSentItems.
    /// </summary>
    private void NotifyListUpdated()
    {
        _eventAggregator
            .GetEvent<SentListUpdated>()
            .Publish();
    }

    /// <summary>
    /// Walks every item in every group and marks it selected when the selection list contains it; a
    /// null selection clears all flags.
    /// </summary>
    private void UpdateSelection()
    {
        foreach (var sentGroup in _availableSentListItemGroups)
        {
            foreach (var item in sentGroup)
            {
                item.IsSelected =
                    SelectedAvailableSents?.Contains(item) ??
                    false;
            }
        }
    }
    #region Refresh
    /// <summary>
    /// Queries the provider once per status. A null result becomes an empty collection. Each
    /// available group's items are mapped to SentModel and wrapped in new, unselected
    /// SelectableSentModel objects, so earlier selection flags do not carry over.
    /// </summary>
    private void RefreshSentItems()
    {
        ActiveSentItems =
            new ObservableCollection<SentList>(_sentListProvider.GetSentListFromRideConfiguration(SentStatus.Active) ?? []);

        AvailableSentListItemGroups = _sentListProvider
                                          .GetSentListFromRideConfiguration(SentStatus.Available)
                                          ?.Select(x =>
                                              new SelectableSentListItemGroup(
                                                    x.Name, _mapper.Map<IList<SentModel>>(x.Items).
                                                      Select(b =>
                                                          new SelectableSentModel { SentModel = b }
                                                      )
                                                      .ToList())
                                          )
                                          .ToObservableCollection()
                                      ?? [];

        // The first active group's Name is used as the plate that new selections must match; it is
        // also saved as the fallback for when the selection empties.
        SelectedAvailableSentVehicleLicencePlateNumber = ActiveSentItems.FirstOrDefault()?.Name;

        _initialAvailablePlateNumber = SelectedAvailableSentVehicleLicencePlateNumber;
    }

    private void RefreshActivateButtonState()
    {
        // The button is enabled only for a non-null, non-empty selection.
        ActivateButtonEnabled = SelectedAvailableSents != null && SelectedAvailableSents.Count != 0;
    }

    private ObservableCollection<SentList> _activeSentItems = [];

    private ObservableCollection<SelectableSentListItemGroup> _availableSentListItemGroups = [];

    private SubscriptionToken _sentListUpdatedToken;

    private readonly ISentListProvider _sentListProvider;

    private readonly IETollPopupNavigationService _popupNavigation;

    private readonly IGenericPopupCreator _genericPopupCreator;

    private readonly ISentService _sentService;

    private readonly IEventAggregator _eventAggregator;

    private readonly IMapper _mapper;

    private bool _activateButtonEnabled;

    /// <summary>
    /// Starts as an empty list rather than null.
    /// </summary>
    private IList<object> _selectedAvailableSents = [];

    /// <summary>
    /// Fallback plate restored by UpdateSelectedLicensePlate when nothing is selected.
    /// </summary>
    private string _initialAvailablePlateNumber;

    private string _selectedAvailableSentVehicleLicencePlateNumber;

    private bool _isListRefreshing;
    #endregion
}
