using System.Globalization;

namespace veldeRen.Converters;

/// <summary>
/// Shows a UTC point in time in the phone's time zone, as general date with short time ("g").
/// </summary>
public class UtcDateTimeOffsetToLocalGeneralShortTimeFormatConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        => value is DateTimeOffset dateTimeOffset ? dateTimeOffset.ToLocalTime().ToString("g", culture) : value;

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
}
