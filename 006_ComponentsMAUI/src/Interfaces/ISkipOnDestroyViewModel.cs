namespace Components.MAUI.Interfaces;

/// <summary>
/// Implement this interface on every viewmodel that needs to have some operations performed when the <see cref="ContentPage.Destroying"/> event is emitted.
/// </summary>
public interface ISkipOnDestroyViewModel
{
    /// <summary>
    /// Gets or sets a <see cref="bool"/> value indicating if the <see cref="ContentPage.Destroying"/> event will be triggered.
    /// </summary>
    bool SkipOnDestroy { get; set; }
}
