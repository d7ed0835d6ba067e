/*
 * Shared formatting defaults: three date patterns, ordinal string comparison and the invariant
 * culture.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace veldeRen.Domain;

[ExcludeFromCodeCoverage]
public class Settings
{
    public const string DateStringFormat = "dd.MM.yyyy";
    /// <summary>
    /// HH is the 24-hour clock, so 3 PM prints as 15, and the seconds are always shown.
    /// </summary>
    public const string DateTimeStringFormat = "yyyy-MM-dd HH:mm:ss";
    public const string DateTimeStringWithDotsFormat = "dd.MM.yyyy HH:mm";
    public const StringComparison DefaultStringComparison = StringComparison.Ordinal;
    
    public static readonly CultureInfo DefaultCulture = CultureInfo.InvariantCulture;
}
