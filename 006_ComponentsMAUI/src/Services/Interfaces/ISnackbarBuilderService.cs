using Components.MAUI.Interfaces;

namespace Components.MAUI.Services.Interfaces;

/// <summary>
/// Represents a service that builds a Snackbar.
/// </summary>
public interface ISnackbarBuilderService
{
    /// <summary>
    /// Builds an <see cref="ISnackbar"/> instance with all the configurations defined.
    /// </summary>
    /// <returns>Returns a <see cref="ISnackbar"/> instance with all the configurations defined.</returns>
    ISnackbar Build();

    /// <summary>
    /// Defines that the <see cref="ISnackbar"/> will have an icon.
    /// </summary>
    /// <param name="resourceName">The name of the resource in the project.</param>
    /// <returns>Returns a <see cref="ISnackbar"/> instance with all the configurations defined.</returns>
    ISnackbarBuilderService WithIcon(string? resourceName = null);

    /// <summary>
    /// Defines a description of what the <see cref="ISnackbar"/> will present.
    /// </summary>
    /// <param name="description">The content of the <see cref="ISnackbar"/>.</param>
    /// <returns>Returns a <see cref="ISnackbar"/> instance with all the configurations defined.</returns>
    ISnackbarBuilderService WithDescription(string description);
    
    /// <summary>
    /// Defines a footer of what the <see cref="ISnackbar"/> will present.
    /// </summary>
    /// <param name="footer">The footer content of the <see cref="ISnackbar"/>.</param>
    /// <returns>Returns a <see cref="ISnackbar"/> instance with all the configurations defined.</returns>
    ISnackbarBuilderService WithFooter(string footer);

    /// <summary>
    /// Sets a close button.
    /// </summary>
    /// <returns>Returns a <see cref="ISnackbar"/> instance with all the configurations defined.</returns>
    ISnackbarBuilderService WithCloseButton();

    /// <summary>
    /// Sets a action button.
    /// </summary>
    /// <returns>Returns a <see cref="ISnackbar"/> instance with all the configurations defined.</returns>
    ISnackbarBuilderService WithActionButton(string buttonTitle, EventHandler action);

    /// <summary>
    /// Sets platform accessibility. By default, it sets a delay of 200 milliseconds.
    /// </summary>
    /// <param name="readingDelay">Minimum time required before a screen reader starts reading the content of the <see cref="ISnackbar"/>.</param>
    /// <returns>Returns a <see cref="ISnackbar"/> instance with all the configurations defined.</returns>
    ISnackbarBuilderService WithPlatformAccessibility(long? readingDelay = 200);

    /// <summary>
    /// Sets the text wrapping to true.
    /// </summary>
    /// <returns>Returns a <see cref="ISnackbar"/> instance with all the configurations defined.</returns>
    ISnackbarBuilderService WithWrappedText();

    /// <summary>
    /// Sets the <see cref="ISnackbar"/> to not close automatically.
    /// </summary>
    /// <returns>Returns a <see cref="ISnackbar"/> instance with all the configurations defined.</returns>
    ISnackbarBuilderService WithoutAutoDismission();
}
