using veldeRen.Application.Contracts;
using veldeRen.Classes.Base;
using veldeRen.Customs;

namespace veldeRen.ViewModels.Settings;

/// <summary>
/// Contact details of the application's support: a phone number to call, its website and the user
/// manual, all taken from the application settings.
/// </summary>
public class SupportVeldeRenVM : VeldeRenBindableBase
{
    public SupportVeldeRenVM(IAppSettingsService appSettingsService, IPhoneDialerService phoneDialerService)
    {
        VeldeRenPhoneNumber = appSettingsService.GetConfigValue("VELDEREN_SUPPORT_PHONE_NUMBER");
        VeldeRenWebsiteUrl = appSettingsService.GetConfigValue("VELDEREN_WEBSITE_URL");
        VeldeRenManualUrl = appSettingsService.GetConfigValue("USER_MANUAL_URL");

        CallSupportCommand = new ApplicationCommand(() => phoneDialerService.Call(VeldeRenPhoneNumber));
    }

    public string VeldeRenPhoneNumber { get; }

    public string VeldeRenWebsiteUrl { get; }

    public string VeldeRenManualUrl { get; }

    public ApplicationCommand CallSupportCommand { get; }
}
