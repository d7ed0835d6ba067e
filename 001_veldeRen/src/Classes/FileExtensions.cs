namespace veldeRen.Classes
{
    public static class FileExtensions
    {
        /// <summary>
        /// The folder part of an embedded resource name, as a pattern for the manifest resource
        /// provider: a file name appended to it matches e.g. "veldeRen.Resources.Html.name.html".
        /// </summary>
        public static string GetPath(this File file) => $@"\.{file}\.";
    }
}
