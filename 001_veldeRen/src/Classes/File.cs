namespace veldeRen.Classes
{
    /// <summary>
    /// Kinds of files bundled with the app as embedded resources, each in its own folder.
    /// </summary>
    public enum File
    {
        Html
    }
}
