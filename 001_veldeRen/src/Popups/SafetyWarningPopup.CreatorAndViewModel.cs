/*
 * Creates the safety warning popup and its view model; continuing saves the skip-warning choice to
 * settings, then closes the popup through the navigation service the creator passed in.
 */
using CommunityToolkit.Maui.Views;
using veldeRen.Application.Contracts;
using veldeRen.Customs;
using veldeRen.Navigation.Interfaces;
using veldeRen.Popups.Interfaces;
using System.Diagnostics.CodeAnalysis;


namespace veldeRen.Popups;

[ExcludeFromCodeCoverage]
public class SafetyWarningPopupCreator(
    ISettings settings,
    IETollPopupNavigationService popupNavigation) : IPopupCreator<SafetyWarningPopup>
{
    private readonly ISettings _settings = settings;
    private readonly IETollPopupNavigationService _popupNavigation = popupNavigation;

    /// <summary>
    /// Each popup gets a new view model, so the flag starts false every time one is created.
    /// </summary>
    public SafetyWarningPopup Create() => new()
    {
        BindingContext = new SafetyWarningPopupVM(_settings, _popupNavigation)
    };
}

public class SafetyWarningPopupVM : PopupBaseVM
{
    private bool _doNotShowSafetyWarningAgain;
    public bool DoNotShowSafetyWarningAgain
    {
        get { return _doNotShowSafetyWarningAgain; }
        set { SetProperty(ref _doNotShowSafetyWarningAgain, value); }
    }

    public ApplicationCommand ContinueCommand { get; }

    public SafetyWarningPopupVM(
        ISettings settings,
        IETollPopupNavigationService popupNavigation) : base(popupNavigation)
    {
        ContinueCommand = new(async () =>
        {
            // Stored before popping, so the choice is saved even if closing the popup fails.
            settings.SkipDriverWarning = _doNotShowSafetyWarningAgain;
            await popupNavigation.PopAsync(true);
        });
    }
}
