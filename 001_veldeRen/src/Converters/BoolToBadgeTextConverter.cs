using System.Globalization;

namespace veldeRen.Converters;

/// <summary>
/// An active flag shows the badge with "1"; otherwise the badge text is empty and the badge hides.
/// </summary>
public class BoolToBadgeTextConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        => value is true ? "1" : string.Empty;

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
}
