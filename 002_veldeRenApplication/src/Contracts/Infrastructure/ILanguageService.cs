/*
 * Declares language handling: available languages fetched asynchronously, a settable selected
 * language, the device language and a reload.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using veldeRen.Domain.Models.Common;

namespace veldeRen.Application.Contracts.Infrastructure;

public interface ILanguageService
{
    Task<List<Language>> GetAvailableLanguagesAsync();

    Language SelectedLanguage { get; set; }

    Language GetDeviceLanguage();

    void ReloadLanguage();
}
