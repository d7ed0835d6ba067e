namespace veldeRen.Application.Extensions;

public static class LongExtensions
{
    /// <summary>
    /// If given DateTimeOffset will be outside range of supported values, it will get clamped to fit DateTimeOffset range.
    /// </summary>
    public static DateTimeOffset ToSafeDateTimeOffset(this long timestampInMillis)
    {
        // Clamping first avoids the ArgumentOutOfRangeException that FromUnixTimeMilliseconds
        // throws outside its range. For example, long.MaxValue becomes the last representable
        // millisecond.
        var clampedValue = Math.Clamp(
            timestampInMillis,
            DateTimeOffset.MinValue.ToUnixTimeMilliseconds(),
            DateTimeOffset.MaxValue.ToUnixTimeMilliseconds());

        return DateTimeOffset.FromUnixTimeMilliseconds(clampedValue);
    }
}
