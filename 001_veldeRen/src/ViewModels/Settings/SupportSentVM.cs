using veldeRen.Application.Contracts;
using veldeRen.Classes.Base;
using veldeRen.Customs;

namespace veldeRen.ViewModels.Settings;

/// <summary>
/// Contact details of the SENT support: a phone number to call and its website, plus the
/// application's user manual, all taken from the application settings.
/// </summary>
public class SupportSentVM : VeldeRenBindableBase
{
    public SupportSentVM(IAppSettingsService appSettingsService, IPhoneDialerService phoneDialerService)
    {
        SentPhoneNumber = appSettingsService.GetConfigValue("SENT_SUPPORT_PHONE_NUMBER");
        SentWebsite = appSettingsService.GetConfigValue("SENT_WEBSITE_URL");
        VeldeRenManualUrl = appSettingsService.GetConfigValue("USER_MANUAL_URL");

        CallSupportCommand = new ApplicationCommand(() => phoneDialerService.Call(SentPhoneNumber));
    }

    public string SentPhoneNumber { get; }

    public string SentWebsite { get; }

    public string VeldeRenManualUrl { get; }

    public ApplicationCommand CallSupportCommand { get; }
}
