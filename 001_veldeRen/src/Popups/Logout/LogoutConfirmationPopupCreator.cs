/*
 * Builds logout confirmation popups: the constructor keeps the popup navigation, user context and
 * app navigation services, and each Create call returns a popup bound to a view model built from
 * those three services.
 */
using veldeRen.Application.Contracts.Contexts;
using veldeRen.Navigation.Interfaces;
using veldeRen.Popups.Interfaces;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Popups.Logout;

/// <summary>
/// See <see cref="IPopupCreator{T}"/>
/// </summary>
[ExcludeFromCodeCoverage]
public class LogoutConfirmationPopupCreator : IPopupCreator<LogoutConfirmationPopup>
{
    private IETollPopupNavigationService service;
    private IUserContext userContext;
    private IETollNavigationService veldeRenNavigationService;

    /// <summary>
    /// Creates a new logout popup creator
    /// </summary>
    public LogoutConfirmationPopupCreator(IETollPopupNavigationService popupNavigation, IUserContext userContext,
        IETollNavigationService veldeRenNavigationService)
    {
        service = popupNavigation;
        this.userContext = userContext;
        this.veldeRenNavigationService = veldeRenNavigationService;
    }

    /// <summary>
    /// See <see cref="IPopupCreator{T}"/>
    /// </summary>
    public LogoutConfirmationPopup Create()
    {
        // Each call makes a new popup and view model, so nothing carries over between showings;
        // only the stored services are shared among them.
        return new LogoutConfirmationPopup()
        {
            BindingContext = new LogoutConfirmationPopupVM(service, userContext, veldeRenNavigationService)
        };
    }
}
