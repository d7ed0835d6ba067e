using Components.MAUI.Interfaces;

namespace Components.MAUI.Services.Interfaces;

/// <summary>
/// Represents a service that creates a <see cref="BottomSheet"/> instance.
/// </summary>
public interface IBottomSheetBuilderService
{
    /// <summary>
    /// Builds a <see cref="BottomSheet"/> instance with all the configurations defined.
    /// </summary>
    /// <returns>Returns a <see cref="BottomSheet"/> instance with all the configurations defined.</returns>
    IBottomSheet Build();

    /// <summary>
    /// Defines that the <see cref="BottomSheet"/> will have a close button.
    /// </summary>
    /// <returns>Returns a <see cref="BottomSheet"/> instance with all the configurations defined.</returns>
    IBottomSheetBuilderService WithCloseButton();

    /// <summary>
    /// Defines a description of what the <see cref="BottomSheet"/> will present.
    /// </summary>
    /// <param name="description">The content of the <see cref="BottomSheet"/>.</param>
    /// <returns>Returns a <see cref="BottomSheet"/> instance with all the configurations defined.</returns>
    IBottomSheetBuilderService WithDescription(string description);
}
