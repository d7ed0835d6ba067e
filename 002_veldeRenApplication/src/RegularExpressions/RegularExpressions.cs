using System.Text.RegularExpressions;

namespace veldeRen.Application.RegularExpressions;

public static partial class RegularExpressions
{
    /// <summary>
    /// Only Base64 characters, with at most two '=' of padding at the end; the length is not checked.
    /// </summary>
    [GeneratedRegex("^[A-Za-z0-9+/]*={0,2}$")]
    public static partial Regex Base64StringRegex();

    /// <summary>
    /// A version such as "1.2.3": numbers joined by dots, found anywhere in the text.
    /// </summary>
    [GeneratedRegex(@"\d+(?:\.\d+)*")]
    public static partial Regex VersionRegex();
}
