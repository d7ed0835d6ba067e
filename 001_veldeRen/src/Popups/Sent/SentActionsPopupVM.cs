/*
 * View model for a popup that offers three actions on a single sent item. Viewing details closes
 * the popup and navigates to the details page with the item mapped to a SentModel. Cancelling or
 * ending closes the popup and pushes a generic confirmation popup. Its delegate calls the sent
 * service and then publishes SentListUpdated so subscribers can reload the list.
 */
using AutoMapper;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Customs;
using veldeRen.Domain.Models.Backend.SENT;
using veldeRen.Domain.Models.RideConfiguration;
using veldeRen.Events.Sent;
using veldeRen.Helpers;
using veldeRen.Navigation.Interfaces;
using veldeRen.Popups.Interfaces;
using veldeRen.Resources.Localization;
using veldeRen.ViewModels.Sent;
using Prism.Events;
using Prism.Navigation;
using System;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Popups.Sent;

public class SentActionsPopupVM : PopupBaseVM
{
    private SentItem _sentItem;
    public SentItem SentItem
    {
        get => _sentItem;
        set => SetProperty(ref _sentItem, value);
    }

    public ApplicationCommand GoToDetailsCommand { get; }
    public ApplicationCommand CancelCommand { get; }
    public ApplicationCommand EndCommand { get; }

    public SentActionsPopupVM(
        IETollPopupNavigationService popupNavigation,
        IGenericPopupCreator genericPopupCreator,
        IETollNavigationService veldeRenNavigationService,
        IMapper mapper,
        ISentService sentService,
        IEventAggregator eventAggregator,
        [NotNull] NavigationParameters parameters)
        : base(popupNavigation)
    {
        // The item is read once from the "SentItem" key. The commands read the SentItem property
        // only when they run, so a later assignment changes which item they act on.
        SentItem = parameters.GetValue<SentItem>("SentItem");

        GoToDetailsCommand = new ApplicationCommand(async () =>
        {
            // Closes this popup before the details page opens.
            CloseCommand.Execute();
            await veldeRenNavigationService.NavigateAsync(DetailsVM.NavigationId,
                NavigationParametersHelper.BuildParameters(
                    NavigationParametersHelper.ValueIs("SentDetails", mapper.Map<SentModel>(SentItem))));
        });

        CancelCommand = new ApplicationCommand(async () =>
        {
            CloseCommand.Execute();
            // The delegate is only handed to the generic popup creator along with the localized
            // texts. The cancel call and the event happen only when that delegate is invoked.
            await popupNavigation.PushAsync(genericPopupCreator.Create(async () =>
            {
                await sentService.CancelSentAsync(SentItem);
                // This is published after the awaited cancel call has completed.
                eventAggregator.GetEvent<SentListUpdated>().Publish();

            }, Localization.ConfirmCancel, Localization.Revert, Localization.Attention, Localization.DoYouWantToCancelSendingLocationForTheSelectedSentTransport));
        });

        EndCommand = new ApplicationCommand(async () =>
        {
            CloseCommand.Execute();
            await popupNavigation.PushAsync(genericPopupCreator.Create(async () =>
            {
                // Same pattern as cancelling, except that the item is deactivated rather than
                // cancelled.
                await sentService.DeactivateSentAsync(SentItem);
                eventAggregator.GetEvent<SentListUpdated>().Publish();

            }, Localization.ConfirmEnd, Localization.Revert, Localization.Attention, Localization.DoYouWantToFinishSendingLocationForTheSelectedSentTransport));
        });
    }
}
