using Microsoft.Maui;

namespace Components.MAUI.Interfaces;

/// <summary>A bottom sheet with a title, a description and an optional close button.</summary>
public interface IBottomSheet : IOnScreenOverlay
{
    string Title { get; set; }
    string Description { get; set; }
    bool HasCloseButton { get; set; }

    void Show(IView anchor, string title, string description, bool hasCloseButton, bool animate = true);
}
