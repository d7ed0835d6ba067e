/*
 * Builds DeviceIdentifierComponentVM instances from four services that it receives once through
 * its constructor. Each Create call hands those same service instances to a new view model.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Application.Contracts;
using veldeRen.Components.ViewModels.Interfaces;
using veldeRen.Infrastructure.EventHandlers;

namespace veldeRen.Components.ViewModels.Creators;

[ExcludeFromCodeCoverage]
public class DeviceIdentifierComponentVmVmCreator : IDeviceIdentifierComponentVMCreator
{
    private readonly IClipboardService _clipboardService;
    private readonly ISharingService _sharingService;
    private readonly ISettings _settings;
    private readonly IBusinessNumberRegisteredEventHandler _businessNumberRegisteredEventHandler;

    public DeviceIdentifierComponentVmVmCreator(IClipboardService clipboardService, ISharingService sharingService, ISettings settings, IBusinessNumberRegisteredEventHandler businessNumberRegisteredEventHandler)
    {
        _clipboardService = clipboardService;
        _sharingService = sharingService;
        _settings = settings;
        _businessNumberRegisteredEventHandler = businessNumberRegisteredEventHandler;
    }

    /// <summary>
    /// Every call returns a new view model. Each new view model subscribes to the shared
    /// business-number registration handler in its own constructor, so every created instance
    /// receives later registration events.
    /// </summary>
    public DeviceIdentifierComponentVM Create() => new(_clipboardService, _sharingService, _settings, _businessNumberRegisteredEventHandler);
}
