/*
 * Holds the on/off state of the floating window (overlay) permission and sends user changes
 * through a permission flow instead of storing them. Initialize reads the current permission.
 * After that, any set on IsFloatingWindowEnabled starts RequestPermissionCommand, which shows a
 * warning popup when the stored state is off or asks the system directly when it is on. The stored
 * state changes only through the service's answer or the popup's cancel.
 * _canFloatingWindowBeChanged is cleared around each change notification, so a binding that writes
 * the value back is stored instead of restarting the flow.
 */
using veldeRen.Application.Contracts;
using veldeRen.Classes.Base;
using veldeRen.Customs;
using veldeRen.Navigation.Interfaces;
using veldeRen.Popups.Common;
using veldeRen.Popups.Interfaces;
using Components.MAUI.Interfaces;
using Prism.Navigation;

namespace veldeRen.ViewModels.Settings;

public class FloatingWindowOptionsVM : VeldeRenBindableBase
{
    private readonly IFloatingWindowPermissionsService _floatingWindowPermissionsService;
    private readonly IETollPopupNavigationService _popupNavigation;
    private readonly IGenericPopupCreator _genericPopupCreator;

    public ApplicationCommand RequestPermissionCommand { get; }

    private bool _isFloatingWindowEnabled;
    public bool IsFloatingWindowEnabled
    {
        get => _isFloatingWindowEnabled;
        set
        {
            // Once the page is initialized and no flow is running, the incoming value is dropped
            // and the command decides the new state.
            if (IsInitialized && _canFloatingWindowBeChanged)
            {
                RequestPermissionCommand.Execute();
                return;
            }
            _ = SetProperty(ref _isFloatingWindowEnabled, value);
        }
    }

    /// <summary>
    /// Cleared while the command or a notification runs; while it is false, the setter stores
    /// values directly.
    /// </summary>
    private bool _canFloatingWindowBeChanged = true;

    public FloatingWindowOptionsVM(IFloatingWindowPermissionsService floatingWindowPermissionsService, IETollPopupNavigationService popupNavigation,
        IGenericPopupCreator genericPopupCreator)
    {
        _floatingWindowPermissionsService = floatingWindowPermissionsService;
        _popupNavigation = popupNavigation;
        _genericPopupCreator = genericPopupCreator;

        RequestPermissionCommand = new ApplicationCommand(async () =>
        {
            _canFloatingWindowBeChanged = false;

            // Off means the user is turning the window on, so the warning explains the settings
            // step first; accepting the popup runs the system request.
            if (!_isFloatingWindowEnabled)
            {
                await ShowWarningPopup();
            }
            else
            {
                await RequestForSystemPermissionAsync();
            }

            _canFloatingWindowBeChanged = true;
        });
    }

    public override void Initialize(INavigationParameters parameters)
    {
        // Goes through the setter, which stores the value directly only when IsInitialized is
        // false or _canFloatingWindowBeChanged is false; otherwise the assignment would start the
        // command.
        IsFloatingWindowEnabled = _floatingWindowPermissionsService.CheckOverlayPermission();
        base.Initialize(parameters);
    }

    private async Task ShowWarningPopup()
    {
        var warningPopup = _genericPopupCreator.Create(
            async () => await RequestForSystemPermissionAsync(),
            cancelAction: () =>
            {
                // Cancel restores the off state and notifies the view while changes are blocked,
                // so the binding's write-back is stored instead of reopening the flow.
                _canFloatingWindowBeChanged = false;
                _isFloatingWindowEnabled = false;
                RaisePropertyChanged(nameof(IsFloatingWindowEnabled));
                _canFloatingWindowBeChanged = true;

                return Task.CompletedTask;
            },
            acceptText: global::Components.MAUI.Localization.LocalizationResourceManager.Instance["GoToSettings"].ToString(),
            cancelText: global::Components.MAUI.Localization.LocalizationResourceManager.Instance["Cancel"].ToString(),
            title: global::Components.MAUI.Localization.LocalizationResourceManager.Instance["Attention"].ToString(),
            description: global::Components.MAUI.Localization.LocalizationResourceManager.Instance["FloatingWindowSettingsPopupDescription"].ToString(),
            icon: "vehicle_and_billing_account_light",
            darkThemeIcon: "vehicle_and_billing_account_dark");

        await _popupNavigation.PushAsync(warningPopup);
    }

    private async Task RequestForSystemPermissionAsync()
    {
        // Any open popup is closed before the system permission request; the stored value then
        // follows the result the service returns, raised as in the cancel action so the setter is not run.
        await _popupNavigation.PopAllAsync();
        _isFloatingWindowEnabled = await _floatingWindowPermissionsService.RequestOverlayPermissionAsync();
        _canFloatingWindowBeChanged = false;
        RaisePropertyChanged(nameof(IsFloatingWindowEnabled));
        _canFloatingWindowBeChanged = true;
    }
}
