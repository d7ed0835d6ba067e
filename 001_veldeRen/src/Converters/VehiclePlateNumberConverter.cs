using System.Globalization;

namespace veldeRen.Converters;

/// <summary>
/// Shows a licence plate number in capitals without surrounding spaces.
/// </summary>
public class VehiclePlateNumberConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        => value is string plateNumber ? plateNumber.Trim().ToUpperInvariant() : value;

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
}
