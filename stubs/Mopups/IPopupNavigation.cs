// Stand-in for Mopups.Interfaces.IPopupNavigation: the stack of popups shown over the window.
using Mopups.Pages;

namespace Mopups.Interfaces;

public interface IPopupNavigation
{
    /// <summary>The popups shown, the top one last.</summary>
    IReadOnlyList<PopupPage> PopupStack { get; }

    Task PushAsync(PopupPage page, bool animate = true);

    /// <summary>Closes the top popup.</summary>
    Task PopAsync(bool animate = true);

    Task PopAllAsync(bool animate = true);

    Task RemovePageAsync(PopupPage page, bool animate = true);
}
