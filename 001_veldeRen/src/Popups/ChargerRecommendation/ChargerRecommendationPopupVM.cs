/*
 * Backs the charger recommendation popup: a bindable flag holds the user's opt-out choice, and the
 * continue command copies it into settings and then closes the popup.
 */
using veldeRen.Application.Contracts;
using veldeRen.Customs;
using veldeRen.Navigation.Interfaces;


namespace veldeRen.Popups.ChargerRecommendation;

public class ChargerRecommendationPopupVM : PopupBaseVM
{
    #region Properties

    private bool _doNotShowChargerRecommendationAgain;
    public bool DoNotShowChargerRecommendationAgain
    {
        get => _doNotShowChargerRecommendationAgain;
        set => this.SetProperty(ref _doNotShowChargerRecommendationAgain, value);
    }

    #endregion

    #region Commands

    public ApplicationCommand ContinueCommand { get; }
    #endregion

    public ChargerRecommendationPopupVM(IETollPopupNavigationService popupNavigation, ISettings settings) :
        base(popupNavigation)
    {
        #region Commands Initialization

        ContinueCommand = new ApplicationCommand(async () =>
        {
            // Runs on every continue, so leaving the flag false overwrites an earlier opt-out with
            // false.
            settings.SkipChargerRecommendation = DoNotShowChargerRecommendationAgain;
            // Settings are written first, so the choice is stored before the popup is popped.
            await popupNavigation.PopAsync(true);
        });

        #endregion
    }
}
