/*
 * Exposes the device's business number for display and offers commands that copy or share a
 * string. The number is seeded from settings when the view model is built and is replaced whenever
 * the registration handler raises its event.
 */
using veldeRen.Application.Contracts;
using veldeRen.Customs;
using veldeRen.Infrastructure.EventHandlers;
using Prism.Mvvm;
using veldeRen.Resources.Localization;

namespace veldeRen.Components.ViewModels;

public class DeviceIdentifierComponentVM : BindableBase
{
    private string? _businessNumber;

    public string? BusinessNumber
    {
        get => _businessNumber;
        set => SetProperty(ref _businessNumber, value);
    }

    /// <summary>
    /// Rebuilt from the current BusinessNumber on every read; if the number is null, that part of
    /// the text is left empty.
    /// </summary>
    public string DeviceIdSemanticDescription => $"{Localization.YourDeviceId} - {BusinessNumber}. {Localization.TapToCopyDeviceIdToClipboard}";

    public ApplicationCommand<string> CopyValueToClipboardCommand { get; }

    public ApplicationCommand<string> ShareValueCommand { get; }

    public DeviceIdentifierComponentVM(IClipboardService clipboardService, ISharingService sharingService, ISettings settings, IBusinessNumberRegisteredEventHandler businessNumberRegisteredEventHandler)
    {
        ArgumentNullException.ThrowIfNull(settings);
        ArgumentNullException.ThrowIfNull(businessNumberRegisteredEventHandler);

        // Both commands take the command parameter as the text and hand it directly to the
        // clipboard or sharing service.
        CopyValueToClipboardCommand = new ApplicationCommand<string>(async (text) => await clipboardService.CopyToClipboardAsync(text));
        ShareValueCommand = new ApplicationCommand<string>(async (text) => await sharingService.ShareAsync(text));

        // Sets the initial value from stored settings before subscribing; after that, only
        // registration events change the number.
        SetBusinessNumber(settings.BusinessNumber);

        businessNumberRegisteredEventHandler.BusinessNumberRegisteredEvent += OnBusinessNumberUpdated;
    }

    /// <summary>
    /// The event argument is the newly registered number and replaces the current value.
    /// </summary>
    private void OnBusinessNumberUpdated(object? sender, string e) => SetBusinessNumber(e);

    private void SetBusinessNumber(string businessNumber) => BusinessNumber = businessNumber;
}
