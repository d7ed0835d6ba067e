/*
 * Converts a DateTime to whole Unix seconds; a DateTime of Unspecified kind is treated as local
 * time.
 */
namespace veldeRen.Application.Extensions;

public static class DateTimeExtensions
{
    public static long ToTimeStamp(this DateTime dateTime)
        => new DateTimeOffset(dateTime).ToUnixTimeSeconds();
}
