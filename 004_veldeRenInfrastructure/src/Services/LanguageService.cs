/*
 * Manages the app language from a fixed list of five entries. The chosen code is stored in
 * settings and applied as the culture of the current thread and as the default for new threads.
 * The selected language is looked up from settings on each read, so it reflects whatever code was
 * last stored.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Domain.Models.Common;

namespace veldeRen.Infrastructure.Services;

public class LanguageService : ILanguageService
{
    private readonly ISettings _settings;
    private readonly List<Language> _availableLanguages;

    public LanguageService(
        ISettings settings)
    {
        _settings = settings;
        _availableLanguages = new List<Language>(5)
        {
            new() {Code = "pl", Name = "polski", Icon = "pl_flag_icon"},
            new() {Code = "en", Name = "english", Icon = "gb_flag_icon" },
            new() {Code = "de", Name = "deutsch", Icon = "de_flag_icon" },
            new() {Code = "uk-UA", Name = "українська", Icon = "ua_flag_icon"},
            new() {Code = "ru", Name = "pусский", Icon = "ru_flag_icon"}
        };
    }

    public Language SelectedLanguage
    {
        // This is an exact, case-sensitive match on the stored code; the result is null when
        // nothing is stored or the code is not in the list.
        get => _availableLanguages.FirstOrDefault(x => x.Code == _settings.SelectedLanguage);
        set => SetLanguage(value);
    }

    public Task<List<Language>> GetAvailableLanguagesAsync() => Task.FromResult(_availableLanguages);

    public Language GetDeviceLanguage()
    {
        // Takes the first entry whose code contains the two-letter UI language name, ignoring
        // case. A culture of "uk" matches "uk-UA", and a culture with no listed language yields
        // null.
        return _availableLanguages.FirstOrDefault(x =>
            x?.Code?.Contains(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName,
                StringComparison.InvariantCultureIgnoreCase) == true);
    }

    /// <summary>
    /// Reapplies the stored language; nothing changes when the stored code matches no entry.
    /// </summary>
    public void ReloadLanguage() => SetLanguage(SelectedLanguage);

    private void SetLanguage(Language value)
    {
        if (value == null) return;

        var cultureInfo = new CultureInfo(value.Code, true);

        Thread.CurrentThread.CurrentUICulture = cultureInfo;
        Thread.CurrentThread.CurrentCulture = cultureInfo;
        CultureInfo.DefaultThreadCurrentUICulture = cultureInfo;
        CultureInfo.DefaultThreadCurrentCulture = cultureInfo;
        CultureInfo.CurrentCulture = cultureInfo;
        CultureInfo.CurrentUICulture = cultureInfo;

        _settings.SelectedLanguage = value.Code;
    }
}
