using Microsoft.Maui;

namespace Components.MAUI.Interfaces;

/// <summary>A full-screen loading indicator with a message.</summary>
public interface ILoadingIndicator : IOnScreenOverlay
{
    string Title { get; set; }

    void Show(IView anchor, string title, bool animate = true);

    /// <summary>Forgets the message shown.</summary>
    public void Clean() => Title = null;
}
