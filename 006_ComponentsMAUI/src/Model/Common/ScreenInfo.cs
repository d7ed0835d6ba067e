using Components.MAUI.Enums.Common;

namespace Components.MAUI.Model.Common;

/// <summary>
/// Represents the current screen information.
/// </summary>
public class ScreenInfo
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ScreenInfo"/> class.
    /// </summary>
    /// <param name="width">the width of the screen in pixels.</param>
    /// <param name="height">the height of the screen in pixels.</param>
    /// <param name="screenSize">the screen size enum reference.</param>
    public ScreenInfo(int width, int height, ScreenSize screenSize)
    {
        // Only the size category can change after construction; width and height stay fixed.
        ScreenSize = screenSize;
        Width = width;
        Height = height;
    }

    /// <summary>
    /// Gets or sets the screen size.
    /// </summary>
    public ScreenSize ScreenSize { get; set; }

    /// <summary>
    /// Gets the screen width.
    /// </summary>
    public int Width { get; }

    /// <summary>
    /// Gets the screen height.
    /// </summary>
    public int Height { get; }
}
