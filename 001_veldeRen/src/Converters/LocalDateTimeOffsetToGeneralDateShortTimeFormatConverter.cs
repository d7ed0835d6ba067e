using System.Globalization;

namespace veldeRen.Converters;

/// <summary>
/// Shows a point in time in the phone's time zone, as general date with short time ("g").
/// </summary>
public class LocalDateTimeOffsetToGeneralDateShortTimeFormatConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        => value switch
        {
            DateTimeOffset dateTimeOffset => dateTimeOffset.ToLocalTime().ToString("g", culture),
            DateTime dateTime => dateTime.ToLocalTime().ToString("g", culture),
            _ => value
        };

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
}
