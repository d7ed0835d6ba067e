using Components.MAUI.ImageRadioButtons;
using Components.MAUI.Localization;
using Components.MAUI.Model.ImageRadioButtons;
using veldeRen.Application.Contracts;
using veldeRen.Classes.Base;
using veldeRen.Domain.Enums;

namespace veldeRen.ViewModels.Settings;

/// <summary>
/// Theme choice: system, light or dark. A choice applies the theme at once and is kept in the
/// settings, from which the start applies it again.
/// </summary>
public class ThemeSetVM : VeldeRenBindableBase
{
    private readonly IApplicationThemeService _applicationThemeService;
    private readonly ISettings _settings;
    private string _selectedThemeOption;

    public ThemeSetVM(IApplicationThemeService applicationThemeService, ISettings settings)
    {
        _applicationThemeService = applicationThemeService;
        _settings = settings;

        // The radio buttons take only the observable list their builder makes.
        ThemeOptions = ImageRadioButtonsItemsBuilder.BuildList(Enum.GetValues<ThemeOption>()
            .Select(option => new ImageRadioButtonItem
            {
                Value = option.ToString(),
                Title = LocalizationResourceManager.Instance[$"Theme{option}"].ToString(),
                ImageSource = $"theme_{option.ToString().ToLowerInvariant()}"
            }));

        // The field is set directly so opening the page does not apply the theme again.
        _selectedThemeOption = _applicationThemeService.GetRequestedTheme().ToString();
    }

    public IList<ImageRadioButtonItem> ThemeOptions { get; }

    public string SelectedThemeOption
    {
        get => _selectedThemeOption;
        set
        {
            if (SetProperty(ref _selectedThemeOption, value) && Enum.TryParse(value, out ThemeOption themeOption))
            {
                _settings.SelectedThemeOption = themeOption;
                _applicationThemeService.SetTheme(themeOption);
            }
        }
    }
}
