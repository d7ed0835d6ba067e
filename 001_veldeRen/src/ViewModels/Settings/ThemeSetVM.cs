using Components.MAUI.Localization;
using Components.MAUI.Model.ImageRadioButtons;
using veldeRen.Application.Contracts;
using veldeRen.Classes.Base;
using veldeRen.Domain.Enums;

namespace veldeRen.ViewModels.Settings;

/// <summary>
/// Theme choice: system, light or dark. A choice applies the theme at once.
/// </summary>
public class ThemeSetVM : VeldeRenBindableBase
{
    private readonly IApplicationThemeService _applicationThemeService;
    private string _selectedThemeOption;

    public ThemeSetVM(IApplicationThemeService applicationThemeService)
    {
        _applicationThemeService = applicationThemeService;

        ThemeOptions = Enum.GetValues<ThemeOption>()
            .Select(option => new ImageRadioButtonItem
            {
                Value = option.ToString(),
                Title = LocalizationResourceManager.Instance[$"Theme{option}"].ToString(),
                ImageSource = $"theme_{option.ToString().ToLowerInvariant()}"
            })
            .ToList();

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
                _applicationThemeService.SetTheme(themeOption);
            }
        }
    }
}
