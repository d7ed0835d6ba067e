// Stand-in for Prism.Maui's window manager: the window navigation works in.
namespace Prism.Navigation;

internal sealed class PrismWindowManager
{
    private Window _window;

    /// <summary>The window made at app start (UsePrism's window creator).</summary>
    public void Use(Window window) => _window = window;

    /// <summary>
    /// The app's window. Before MAUI has asked for one (code that navigates without a host), a
    /// window of its own holds the pages.
    /// </summary>
    public Window GetWindow()
        => _window ??= Application.Current?.Windows.FirstOrDefault() ?? new Window();
}
