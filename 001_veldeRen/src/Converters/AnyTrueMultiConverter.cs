using System.Globalization;

namespace veldeRen.Converters;

/// <summary>
/// True when at least one bound value is true.
/// </summary>
public class AnyTrueMultiConverter : IMultiValueConverter
{
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        => values is not null && values.Any(x => x is true);

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new NotSupportedException();
}
