/*
 * Binding converter that divides a double value by a nonzero double parameter, e.g. 30 over 120
 * gives 0.25; anything else passes through, as does converting back.
 */
using System.Globalization;

namespace Components.MAUI.Converters;

public class ProgressConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
        value is double progress && parameter is double maxValue && maxValue != 0 ?
            progress / maxValue :
            value;

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => value;
}
