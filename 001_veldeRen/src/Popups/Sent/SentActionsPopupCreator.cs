/*
 * Builds the popup that shows actions for one sent transport. Each call to Create makes a new
 * SentActionsPopup and binds it to a new SentActionsPopupVM. The constructor's six services and
 * the caller's navigation parameters are passed straight to that view model, which reads the
 * selected item from the parameters.
 */
using AutoMapper;
using veldeRen.Application.Contracts.Infrastructure;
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
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Popups.Sent;

[ExcludeFromCodeCoverage]
public class SentActionsPopupCreator : IParameterizablePopupCreator<SentActionsPopup>
{
    /// <summary>
    /// These services are only stored here so that each Create call can pass them on to the view
    /// model it builds.
    /// </summary>
    private readonly IETollPopupNavigationService _popupNavigation;
    private readonly IGenericPopupCreator _genericPopupCreator;
    private readonly IETollNavigationService _veldeRenNavigationService;
    private readonly IMapper _mapper;
    private readonly ISentService _sentService;
    private readonly IEventAggregator _eventAggregator;

    public SentActionsPopupCreator(IETollPopupNavigationService popupNavigation,
        IGenericPopupCreator genericPopupCreator,
        IETollNavigationService veldeRenNavigationService,
        IMapper mapper,
        ISentService sentService,
        IEventAggregator eventAggregator)
    {
        _popupNavigation = popupNavigation;
        _genericPopupCreator = genericPopupCreator;
        _veldeRenNavigationService = veldeRenNavigationService;
        _mapper = mapper;
        _sentService = sentService;
        _eventAggregator = eventAggregator;
    }

    /// <summary>
    /// Nothing is cached, so every call gets its own popup and view model. The parameters are
    /// passed on unchanged and must carry the "SentItem" entry the view model reads.
    /// </summary>
    public SentActionsPopup Create(NavigationParameters parameters)
    {
        return new SentActionsPopup()
        {
            BindingContext = new SentActionsPopupVM(
                _popupNavigation,
                _genericPopupCreator,
                _veldeRenNavigationService,
                _mapper,
                _sentService,
                _eventAggregator,
                parameters)
        };
    }
}
