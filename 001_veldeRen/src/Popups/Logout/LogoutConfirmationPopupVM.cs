/*
 * View model for the logout confirmation popup, whose command closes the popup, logs the user out,
 * then navigates to the "Authentication" route.
 */
using veldeRen.Application.Contracts.Contexts;
using veldeRen.Customs;
using veldeRen.Navigation.Interfaces;
using veldeRen.Popups.Interfaces;

namespace veldeRen.Popups.Logout;

public class LogoutConfirmationPopupVM : PopupBaseVM
{

    public ApplicationCommand LogoutCommand { get; }

    public LogoutConfirmationPopupVM(IETollPopupNavigationService popupNavigation, IUserContext userContext,
        IETollNavigationService veldeRenNavigationService) : base(popupNavigation)
    {
        LogoutCommand = new(() =>
        {
            CloseCommand.Execute();
            userContext.Logout();
            // The navigation task is not awaited, so the command returns once navigation has
            // started.
            veldeRenNavigationService.NavigateAsync("Authentication");
        });
    }

}
