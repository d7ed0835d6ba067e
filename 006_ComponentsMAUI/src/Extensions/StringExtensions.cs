/*
 * String helpers for Base64 and emote checks via shared regexes, comma or period separators,
 * decimal parsing, and decoding Base64 into a memory stream.
 */
using Components.MAUI.Common;

namespace Components.MAUI.Extensions;

internal static class StringExtensions
{
    public static bool IsBase64(this string str)
    {
        // Base64 comes in four-character groups, so a length of 6 fails before the regex runs.
        return str.Length % 4 == 0 && RegularExpressions.Base64().IsMatch(str);
    }

    public static bool HaveAnyEmotes(this string input)
    {
        return RegularExpressions.AnyEmotes().IsMatch(input);
    }

    public static bool IsSeparator(this string input)
    {
        return input switch
        {
            "," or "." => true,
            _ => false
        };
    }

    public static bool HasSeparator(this string input) => input.Contains(',', Settings.Settings.StringComparisonType) || input.Contains('.', Settings.Settings.StringComparisonType);
    /// <summary>
    /// Parsed with the current culture.
    /// </summary>
    public static bool IsProperNumber(this string input) => decimal.TryParse(input, out _);

    public static Stream ToStream(this string input) => new MemoryStream(Convert.FromBase64String(input));
}
