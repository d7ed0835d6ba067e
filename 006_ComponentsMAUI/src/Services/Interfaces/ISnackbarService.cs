using Components.MAUI.Interfaces;

namespace Components.MAUI.Services.Interfaces;

/// <summary>
/// Represents a <see cref="ISnackbar"/> service that displays the message.
/// </summary>
public interface ISnackbarService
{
    /// <summary>
    /// Creates and Shows a <see cref="ISnackbar"/> with the given configurations.
    /// </summary>
    /// <param name="title">Snackbar <see cref="TextLabel"/> title.</param>
    /// <param name="description">Snackbar <see cref="TextLabel"/> description.</param>
    /// <param name="snackbarType">Snackbar <see cref="SnackbarType"/>.</param>
    /// <param name="showIcon">To indicate whether icon should be displayed or not.</param>
    /// <param name="isAutoDismissible">To indicate whether auto dismissible is require or not.</param>
    /// <param name="duration">Indicates how long the <see cref="ISnackbar"/> is going to be displayed for.</param>
    /// <param name="usePlatformAccessibility">To indicate whether it should use built-in platform accessibility.</param>
    /// <param name="wrapText">To indicate whether the text should be wrapped.</param>
    /// <param name="footer">Snackbar <see cref="TextLabel"/> footer.</param>
    /// <param name="hasCloseButton">To indicate whether it should have a close button or not.</param>
    void ShowSnackbar(
        string title,
        string? description = null,
        bool showIcon = true,
        SnackbarType snackbarType = SnackbarType.Positive,
        bool isAutoDismissible = true,
        bool usePlatformAccessibility = false,
        bool wrapText = false,
        string? footer = null,
        bool hasCloseButton = false,
        TimeSpan? duration = null);

    /// <summary>
    /// Clears all non-auto dismissible snackbars.
    /// </summary>
    void ClosePermanentSnackbars();
}
