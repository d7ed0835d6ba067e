/*
 * String helpers: truncation to a maximum length, a check for any digit, and a Base64 shape test
 * that needs both a regex match and a length that is a multiple of four.
 */
using veldeRen.Application.RegularExpressions;

namespace veldeRen.Application.Extensions;

public static class StringExtensions
{
    /// <summary>
    /// Null or short strings come back unchanged; "abcdef" trimmed to 3 gives "abc".
    /// </summary>
    public static string TrimTo(this string value, int numberOfCharacters)
        => value is not null && value.Length > numberOfCharacters
            ? value[..numberOfCharacters]
            : value;

    /// <summary>
    /// A null value throws here, because Any needs a non-null source.
    /// </summary>
    public static bool ContainsAnyNumber(this string value)
        => value.Any(char.IsDigit);

    public static bool IsBase64String(this string value)
        => value is not null
           && RegularExpressions.RegularExpressions.Base64StringRegex().IsMatch(value)
           && value.Length % 4 == 0;
}
