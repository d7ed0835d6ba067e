using Components.MAUI.Interfaces;

namespace Components.MAUI.Services.Interfaces;

/// <summary>
/// Represents a service that builds dialogs.
/// </summary>
public interface IDialogBuilderService
{
    /// <summary>
    /// Builds a dialog.
    /// </summary>
    /// <returns>Returns an <see cref="IDialog"/> instance.</returns>
    IDialog Build();
}
