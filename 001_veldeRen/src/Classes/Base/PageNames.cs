namespace veldeRen.Classes.Base
{
    /// <summary>
    /// Names pages are registered for navigation under.
    /// </summary>
    public static class PageNames
    {
        public const string Messages = "Messages";
    }
}
