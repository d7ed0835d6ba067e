using System.Globalization;

namespace veldeRen.Converters;

/// <summary>
/// A null value collapses the row (0); otherwise the row takes the height given as parameter, or
/// Auto without one.
/// </summary>
public class NullToGridLengthConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is null)
            return new GridLength(0);

        return double.TryParse(parameter?.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out var height)
            ? new GridLength(height)
            : GridLength.Auto;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
}
