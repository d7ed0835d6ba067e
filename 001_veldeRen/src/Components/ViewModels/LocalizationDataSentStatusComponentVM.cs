/*
 * Tracks whether pending ride data for both target systems has been sent and exposes the result as
 * IsDataSendFinished. When built, it subscribes to the send service's status event and to
 * connectivity changes, then runs InitializeCommand. That command asks the mediator for pending
 * events and starts the sender only if some remain. After that, status events set the flag,
 * regaining internet restarts sending, and UnloadCommand removes both subscriptions.
 */
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.Contracts.Providers;
using veldeRen.Application.Contracts.Wrappers;
using veldeRen.Application.EventArgs;
using veldeRen.Application.Features.RideData.Queries.IsAnyRideDataEventPending;
using veldeRen.Customs;
using veldeRen.Domain.Enums;
using MediatR;
using Prism.Mvvm;

namespace veldeRen.Components.ViewModels;

public class LocalizationDataSentStatusComponentVM : BindableBase
{
    private bool _isDataSendFinished;

    public bool IsDataSendFinished
    {
        get => _isDataSendFinished;
        set => SetProperty(ref _isDataSendFinished, value);
    }

    public ApplicationCommand InitializeCommand { get; }

    public ApplicationCommand UnloadCommand { get; }

    public LocalizationDataSentStatusComponentVM(ILocalizationDataSendBackgroundService localizationDataSendBackgroundService, IMediator mediator, IExecutionWrapper executionWrapper, INetworkProvider networkProvider)
    {
        ArgumentNullException.ThrowIfNull(localizationDataSendBackgroundService);
        ArgumentNullException.ThrowIfNull(networkProvider);

        // Local async void handler: the event source does not observe its exceptions, so the
        // restart's exception is caught here.
        async void NetworkChanged(object? o, ConnectivityStateChangedEventArgs args)
        {
            // A loss of connectivity is ignored; only a reconnect triggers a restart.
            if (!args.IsInternetConnected)
            {
                return;
            }

            try
            {
                await localizationDataSendBackgroundService.RestartSendingLocationDataAsync();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }

        async Task Initialize()
        {
            var isAnyDataToProcess = await mediator.Send(new IsAnyRideDataEventPendingQuery(TargetSystemType.Velderen));
            var isAnyDataToProcessOnPublicSystem = await mediator.Send(new IsAnyRideDataEventPendingQuery(TargetSystemType.PublicTransport));

            // The flag is true only when neither system has pending events. For example, Velderen
            // false and PublicTransport true gives false, so sending starts.
            IsDataSendFinished = !isAnyDataToProcess && !isAnyDataToProcessOnPublicSystem;

            if (IsDataSendFinished)
            {
                return;
            }

            await executionWrapper.ExecuteAsync(async () => await localizationDataSendBackgroundService.StartSendingLocationDataAsync());
        }

        // NetworkChanged is a local function, so only this closure can detach that exact handler
        // instance.
        void Unload()
        {
            networkProvider.ConnectivityStateChangedEvent -= NetworkChanged;
            localizationDataSendBackgroundService.DataSendStatusChangedEvent -= DataSendStatusChanged;
        }

        // Both subscriptions are made before initialization runs, so status changes raised while
        // the sender starts still reach the flag.
        localizationDataSendBackgroundService.DataSendStatusChangedEvent += DataSendStatusChanged;
        networkProvider.ConnectivityStateChangedEvent += NetworkChanged;

        InitializeCommand = new ApplicationCommand(async () => await Initialize());
        UnloadCommand = new ApplicationCommand(Unload);

        // Initialization begins as soon as the view model is constructed, without waiting for a
        // view to invoke the command.
        InitializeCommand.Execute();
    }

    /// <summary>
    /// Any state other than Finished clears the flag.
    /// </summary>
    private void DataSendStatusChanged(object? sender, LocalizationDataSendState e) => IsDataSendFinished = e == LocalizationDataSendState.Finished;
}
