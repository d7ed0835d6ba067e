using System.Globalization;

namespace veldeRen.Converters;

/// <summary>
/// True only when every bound value is true.
/// </summary>
public class AllTrueMultiConverter : IMultiValueConverter
{
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        => values is not null && values.All(x => x is true);

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new NotSupportedException();
}
