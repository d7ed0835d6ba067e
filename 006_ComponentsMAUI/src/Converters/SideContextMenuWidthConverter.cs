/*
 * Subtracts a numeric converter parameter from a double value, parsing the parameter with the
 * Settings culture. Null gives null, and a missing parameter returns the value unchanged.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;

using Components.MAUI.Settings;

namespace Components.MAUI.Converters;

public class SideContextMenuWidthConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is null)
        {
            return null;
        }
        if (parameter is not null)
        {
            // Value 300 with parameter "40" gives 260. A boxed value that is not a double makes
            // the unboxing cast throw.
            return (double)value - double.Parse(parameter.ToString() ?? string.Empty, Settings.Settings.Culture);
        }
        return value;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => value;
}
