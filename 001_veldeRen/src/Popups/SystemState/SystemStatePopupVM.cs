using veldeRen.Application.Contracts;
using veldeRen.Customs;
using veldeRen.Navigation.Interfaces;

namespace veldeRen.Popups.SystemState;

[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
public partial class SystemStatePopupVM : PopupBaseVM
{
    /// <summary>
    /// Read-only, so it is assigned only inside this class and views bind to that single instance.
    /// </summary>
    public ApplicationCommand GoToUserManualCommand { get; }
}
