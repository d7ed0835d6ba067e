namespace Components.MAUI;

public class MediaFile
{
    public required string Name { get; set; }

    public required string Base64Content { get; set; }

    /// <summary>
    /// Null-forgiving default: may still be null if never assigned.
    /// </summary>
    public ImageSource Image { get; set; } = null!;

    public bool IsVideo { get; set; }

    public string FullPath { get; set; } = null!;
}
