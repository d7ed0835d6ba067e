namespace Components.MAUI.Model.ImageRadioButtons;

/// <summary>
/// Represents an ImageRadioButtonItem and its data.
/// </summary>
public class ImageRadioButtonItem
{
    /// <summary>
    /// Gets or sets the ImageSource.
    /// </summary>
    public string? ImageSource { get; set; }

    /// <summary>
    /// Gets or sets the Title.
    /// </summary>
    public string? Title { get; set; }

    /// <summary>
    /// Gets or sets the Value.
    /// </summary>
    public string? Value { get; set; }
}
