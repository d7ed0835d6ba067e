/*
 * Holds one media item's data and display state, plus commands a view can bind to for selecting
 * media or handling a tap.
 */
namespace Components.MAUI;

public class MediaFile
{
    public string Name { get; set; }

    public string Base64Content { get; set; }

    /// <summary>
    /// The null! initializers only silence nullable warnings; this and the later properties stay
    /// null until a caller assigns them.
    /// </summary>
    public ImageSource Image { get; set; } = null!;

    public bool IsVideo { get; set; }

    public string FullPath { get; set; } = null!;

    public System.Windows.Input.ICommand SelectMediaCommand { get; set; } = null!;

    public Command<MediaFile> MediaItemTapCommand { get; set; } = null!;

    public MediaFile MediaItemTapCommandParameter { get; set; } = null!;
}
