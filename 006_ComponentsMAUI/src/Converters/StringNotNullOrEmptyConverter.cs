/*
 * Returns true only for a string with at least one non-whitespace character. Null, whitespace-only
 * text and non-strings give false.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace Components.MAUI.Converters;
public class StringNotNullOrEmptyConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is string text)
            return !string.IsNullOrWhiteSpace(text);

        return false;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => value;
}
