using Components.MAUI.Interfaces;

namespace Components.MAUI.Services.Interfaces;

/// <summary>
/// Represents a service that builds and displays a loading indicator overlay above the calling view.
/// </summary>
public interface ILoadingIndicatorBuilderService
{
    /// <summary>
    /// Builds a loading indicator overlay.
    /// </summary>
    /// <returns>Returns a <see cref="ILoadingIndicator"/> instance.</returns>
    ILoadingIndicator Build();
}
