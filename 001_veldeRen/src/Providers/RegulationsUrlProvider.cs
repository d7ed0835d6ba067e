/*
 * Picks the regulations URL for the selected language. It falls back to the APP_REGULATIONS_URL
 * setting when no language is selected, the language code is unlisted, or the matching URL is
 * missing.
 */
using System.Threading.Tasks;
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.Contracts.Providers;
using veldeRen.Domain.Models.Common;

namespace veldeRen.Providers;

public class RegulationsUrlProvider : IRegulationsUrlProvider
{
    private IRegulationsService _regulationsService;
    private ILanguageService _languageService;
    private IAppSettingsService _appSettingsService;

    /// <summary>
    /// Cached after the first non-null fetch; a null result is fetched again on the next call.
    /// </summary>
    private RegulationUrls _urls;

    public RegulationsUrlProvider(
        IRegulationsService regulationsService,
        ILanguageService languageService,
        IAppSettingsService appSettingsService
    )
    {
        _regulationsService = regulationsService;
        _languageService = languageService;
        _appSettingsService = appSettingsService;
    }

    public async Task<string> GetRegulationsUrlAsync()
    {
        string regulationsUrl = null;

        if (_urls is null)
        {
            _urls = await _regulationsService.GetRegulationUrlsAsync();
        }

        if (_languageService.SelectedLanguage != null && _urls != null)
        {
            // Codes are matched exactly, so uk-UA maps to UaRegulationUrl, but uk or en-GB fall
            // through and leave the URL null.
            regulationsUrl = _languageService.SelectedLanguage.Code switch
            {
                "pl" => _urls.PlRegulationUrl?.ToString(),
                "en" => _urls.EnRegulationUrl?.ToString(),
                "de" => _urls.DeRegulationUrl?.ToString(),
                "uk-UA" => _urls.UaRegulationUrl?.ToString(),
                "ru" => _urls.RuRegulationUrl?.ToString(),
                _ => regulationsUrl
            };
        }

        return string.IsNullOrEmpty(regulationsUrl)
            ? _appSettingsService.GetConfigValue("APP_REGULATIONS_URL")
            : regulationsUrl;
    }
}
