/*
 * Checks that the theme and language chosen in the settings survive a restart. A first AppHost
 * changes both and is disposed. A second AppHost, started on the same data folder, must show the
 * dark theme and German without any new choice.
 */
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Domain.Enums.Common;
using veldeRen.Navigation.Interfaces;
using veldeRen.Popups.LanguageConfirmation;
using veldeRen.ViewModels.Configuration;
using veldeRen.ViewModels.Settings;

namespace veldeRen.Tests.App;

[Collection(nameof(AppHost))]
public class SettingsTests
{
    [Fact]
    public async Task The_chosen_theme_and_language_are_kept_for_the_next_start()
    {
        // The data folder is read inside the first using block and kept outside it, so the
        // restarted host can reuse it after the first one is disposed.
        string dataFolder;
        using (var host = new AppHost())
        {
            dataFolder = host.DataFolder;
            await host.StartAsync();
            var navigation = host.Resolve<IETollNavigationService>();

            await navigation.NavigateAsync("ThemeSet");
            host.ViewModel<ThemeSetVM>().SelectedThemeOption = "Dark";

            await navigation.NavigateAsync("LanguageChoice", applicationFlow: ApplicationFlow.Settings);
            var choice = host.ViewModel<LanguageChoiceVM>();
            // Choosing a language only opens a confirmation popup; the change applies once
            // ConfirmLanguageCommand runs on the topmost popup.
            choice.SetLanguageCommand.Execute(choice.Languages.Single(language => language.Code == "de"));
            var popups = host.Resolve<IETollPopupNavigationService>();
            ((LanguageConfirmationPopupVM)popups.PopupStack[^1].BindingContext).ConfirmLanguageCommand.Execute();
            // The language switch completes asynchronously. This polls for up to five seconds
            // without asserting; the restarted host's checks decide the test.
            for (var i = 0; i < 50 && host.Resolve<ILanguageService>().SelectedLanguage?.Code != "de"; i++) await Task.Delay(100);
        }

        using var restarted = new AppHost(dataFolder: dataFolder);
        await restarted.StartAsync();

        // The theme must already be applied at start, before the ThemeSet page is opened.
        Assert.Equal(Microsoft.Maui.ApplicationModel.AppTheme.Dark, Microsoft.Maui.Controls.Application.Current!.UserAppTheme);
        await restarted.Resolve<IETollNavigationService>().NavigateAsync("ThemeSet");
        Assert.Equal("Dark", restarted.ViewModel<ThemeSetVM>().SelectedThemeOption);
        Assert.Equal("de", restarted.Resolve<ILanguageService>().SelectedLanguage.Code);
    }
}
