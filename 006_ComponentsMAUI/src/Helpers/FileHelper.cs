namespace Components.MAUI;

/// <summary>Lets the user pick a file from the device.</summary>
public static class FileHelper
{
    /// <summary>The picked file, or null when the user cancels.</summary>
    public static Task<FileResult?> SelectFileAsync() => FilePicker.Default.PickAsync();
}
