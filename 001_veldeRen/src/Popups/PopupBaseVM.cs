using veldeRen.Classes.Base;
using veldeRen.Customs;
using veldeRen.Navigation.Interfaces;
using Mopups.Pages;
using Mopups.Services; 

namespace veldeRen.Popups;

/// <summary>
/// Base view model for pop-ups; derived classes must assign CloseCommand themselves.
/// </summary>
public class PopupBaseVM : VeldeRenBindableBase
{
    public string? Id { get; set; }
    /// <summary>
    /// Only derived classes can set this, so it stays null unless they do.
    /// </summary>
    public ApplicationCommand CloseCommand { get; protected set; }
}
