/*
 * Returns the Android accessibility declaration URL from app settings, reading the settings
 * service afresh on each GetUrl call rather than caching the value.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Providers;

namespace veldeRen.Providers;

[ExcludeFromCodeCoverage]
public class AccessibilityDeclarationUrlProvider : IAccessibilityDeclarationUrlProvider
{
    private IAppSettingsService _appSettingsService;

    public AccessibilityDeclarationUrlProvider(IAppSettingsService appSettingsService)
    {
        _appSettingsService = appSettingsService;
    }

    public string GetUrl() => _appSettingsService.GetConfigValue("ACCESSIBILITY_DECLARATION_ANDROID_URL");
}
