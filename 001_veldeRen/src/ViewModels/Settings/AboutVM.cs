/*
 * Exposes the application version from the injected provider, plus two description strings built
 * from localized texts for the about screen.
 */
using veldeRen.Application.Contracts;
using veldeRen.Classes.Base;
using veldeRen.Resources.Localization;

namespace veldeRen.ViewModels.Settings;

public class AboutVM : VeldeRenBindableBase
{
    private readonly IApplicationVersionProvider _applicationVersionProvider;

    public AboutVM(IApplicationVersionProvider applicationVersionProvider)
    {
        _applicationVersionProvider = applicationVersionProvider;
    }

    public string AppVersion => _applicationVersionProvider.Version;

    /// <summary>
    /// Dots are replaced by spaces, so a version of 1.2.3 reads "1 2 3" after the localized prefix.
    /// </summary>
    public string AppVersionSemanticDescription => Localization.CurrentAppVersion + " " + AppVersion.Replace(".", " ", global::Components.MAUI.Settings.Settings.StringComparisonType);

    public string AboutAppSemanticDescription => Localization.AboutApplicationDescription + " " + Localization.AboutApplicationOwner;
}
