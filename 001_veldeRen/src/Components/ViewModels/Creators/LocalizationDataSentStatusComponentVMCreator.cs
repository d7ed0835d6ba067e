/*
 * Builds LocalizationDataSentStatusComponentVM instances from the background send service,
 * mediator, execution wrapper and network provider, which it receives once through its
 * constructor. Each Create call passes them to a new view model.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.Contracts.Providers;
using veldeRen.Application.Contracts.Wrappers;
using veldeRen.Components.ViewModels.Interfaces;
using MediatR;

namespace veldeRen.Components.ViewModels.Creators;

[ExcludeFromCodeCoverage]
public class LocalizationDataSentStatusComponentVMCreator : ILocalizationDataSentStatusComponentVMCreator
{
    private readonly ILocalizationDataSendBackgroundService _localizationDataSendBackgroundService;
    private readonly IMediator _mediator;
    private readonly IExecutionWrapper _executionWrapper;
    private readonly INetworkProvider _networkProvider;

    public LocalizationDataSentStatusComponentVMCreator(ILocalizationDataSendBackgroundService localizationDataSendBackgroundService, IMediator mediator, IExecutionWrapper executionWrapper, INetworkProvider networkProvider)
    {
        _localizationDataSendBackgroundService = localizationDataSendBackgroundService;
        _mediator = mediator;
        _executionWrapper = executionWrapper;
        _networkProvider = networkProvider;
    }

    /// <summary>
    /// Every view model created here subscribes to the shared send service and network provider,
    /// and runs its initialization while it is being constructed.
    /// </summary>
    public LocalizationDataSentStatusComponentVM Create() => new(_localizationDataSendBackgroundService, _mediator, _executionWrapper, _networkProvider);
}
