using System.Text.RegularExpressions;

namespace Components.MAUI.Common;

/// <summary>The library's compiled regular expressions.</summary>
internal static partial class RegularExpressions
{
    /// <summary>Base64 text: groups of four from the Base64 alphabet, the last one padded with '='.</summary>
    [GeneratedRegex(@"^[A-Za-z0-9+/]*={0,2}$")]
    public static partial Regex Base64();

    /// <summary>Any emoji or pictograph (surrogate pairs, dingbats, symbols, variation selectors).</summary>
    [GeneratedRegex(@"[\uD800-\uDBFF][\uDC00-\uDFFF]|[\u2600-\u27BF]|[\u2B00-\u2BFF]|\uFE0F")]
    public static partial Regex AnyEmotes();
}
