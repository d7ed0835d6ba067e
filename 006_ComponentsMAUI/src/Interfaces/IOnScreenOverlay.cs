/*
 * Declares an overlay that is shown against an anchor view, can be hidden, and reports whether it
 * is showing; both calls animate unless false is passed.
 */
using Microsoft.Maui;

namespace Components.MAUI.Interfaces;

public interface IOnScreenOverlay
{
    bool IsShowing { get; }

    void Show(IView anchor, bool animate = true);

    void Hide(bool animate = true);
}
