/*
 * Shows a two-button dialog on the current page and blocks repeat opening of the same dialog. The
 * dialog name is the path key. A blocked name returns at once; otherwise the path is suspended,
 * the dialog is shown, and WaitAndUnblockPath releases the path.
 */
using Components.MAUI.Services;
using veldeRen.Application.Contracts;
using veldeRen.Helpers.Interfaces;
using veldeRen.Navigation.Interfaces;
using veldeRen.Services.Interfaces;
namespace veldeRen.Services;

[ExcludeFromCodeCoverage]
public class VeldeRenDialogService : IETollDialogService
{
    private readonly IDisableMultipleTapHelper _disableMultipleTapHelper;
    private readonly INavigationStackService _navigationStackService;
    private readonly IKeyboardBehaviorService _keyboardBehaviorService;

    public VeldeRenDialogService(
        IDisableMultipleTapHelper disableMultipleTapHelper,
        INavigationStackService navigationStackService,
        IKeyboardBehaviorService keyboardBehaviorService)
    {
        _disableMultipleTapHelper = disableMultipleTapHelper;
        _navigationStackService = navigationStackService;
        _keyboardBehaviorService = keyboardBehaviorService;
    }

    public async Task ShowDialog(string name, string title, string description, string actionButtonTitle, string cancelButtonTitle, EventHandler actionButtonAction, EventHandler cancelAction = null)
    {
        // Runs before the blocked check, so even an ignored call hides the keyboard.
        _keyboardBehaviorService.HideKeyboard();

        if (_disableMultipleTapHelper.IsPathBlocked(name))
        {
            return;
        }

        Page currentPage = _navigationStackService.GetCurrentPage();
        // With no current page nothing is shown and the path is never suspended, so a later call
        // can try again.
        if (currentPage == null)
        {
            return;
        }

        _disableMultipleTapHelper.SuspendPath(name);

        new DialogBuilderService()
            .Build()
            .Show(currentPage, title, description, actionButtonTitle, cancelButtonTitle, actionButtonAction, cancelAction);

        // The returned task completes only after this wait, so the name stays blocked for as long
        // as the helper waits.
        await _disableMultipleTapHelper.WaitAndUnblockPath(name);
    }
}
