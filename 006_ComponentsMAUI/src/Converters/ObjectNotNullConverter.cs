/*
 * Binding converter that reports whether the bound value is non-null; converting back hands the
 * value back unchanged.
 */
using System.Globalization;

namespace Components.MAUI.Converters;

public class ObjectNotNullConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value != null;
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => value;
}
