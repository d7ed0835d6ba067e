using veldeRen.Classes.Base;
using veldeRen.Customs;
using veldeRen.Navigation.Interfaces;
using Mopups.Pages;
using Mopups.Services; 

namespace veldeRen.Popups;

/// <summary>
/// Base view model for pop-ups; CloseCommand pops the top popup unless a derived class replaces it.
/// </summary>
public class PopupBaseVM : VeldeRenBindableBase
{
    public PopupBaseVM(IETollPopupNavigationService popupNavigation)
    {
        CloseCommand = new ApplicationCommand(async () => await popupNavigation.PopAsync());
    }

    public string? Id { get; set; }
    /// <summary>
    /// Only derived classes can replace this.
    /// </summary>
    public ApplicationCommand CloseCommand { get; protected set; }
}
