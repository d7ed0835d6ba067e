namespace Components.MAUI.Interfaces;

/// <summary>
/// Represents the basic function of an Action sheet button.
/// </summary>
public interface IActionSheetButton
{
    /// <summary>
    /// Gets a <see cref="bool"/> value indicating whether the button is cancel or not.
    /// </summary>
    bool IsCancel { get; }

    /// <summary>
    /// Gets a <see cref="string"/> value representing the text of the button.
    /// </summary>
    string? Text { get; }

    /// <summary>
    /// Gets a <see cref="Func{Task}"/> value representing the action to execute when the button is pressed.
    /// </summary>
    Func<Task>? Action { get; }

    /// <summary>
    /// Gets or sets a <see cref="bool"/> value indicating whether the action sheet button is selected.
    /// </summary>
    bool IsSelected { get; set; }
}
