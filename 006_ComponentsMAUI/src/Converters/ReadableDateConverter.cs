/*
 * Turns a string or DateTime into a readable date through DateConverter.ConvertFullDate, and
 * returns the input unchanged on any failure.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace Components.MAUI.Converters;

public class ReadableDateConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        try
        {
            if (value is not string && value is not DateTime) throw new ArgumentException("Date should be provided as string or datetime type");
            // A DateTime is formatted in the current culture's short date pattern, so the text
            // given to ConvertFullDate depends on culture.
            var dateAsString = value as string ?? ((DateTime)value).ToShortDateString();

            return DateConverter.ConvertFullDate(dateAsString);
        }
        catch (Exception)
        {
            // An invalid input type also lands here, so the ArgumentException never reaches the
            // binding.
            return value;
        }
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => value;
}
