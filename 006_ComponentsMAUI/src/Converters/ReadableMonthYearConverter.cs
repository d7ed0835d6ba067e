/*
 * Formats a string or DateTime as a month name and year. It splits the date text on '.' or '-' and
 * passes the month part to DateConverter.ConvertMonth. Null gives null and text in an unsupported
 * form is returned unchanged, while any type other than string or DateTime throws.
 */
using System;
using Components.MAUI.Settings;
using Microsoft.Maui.Controls;
using System.Globalization;

using System.Linq;

namespace Components.MAUI.Converters;

public class ReadableMonthYearConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is null) return null;
        return Convert(value);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => value;

    private static object Convert(object value)
    {
        // Unlike the other date converters, this exception is not caught and reaches the caller.
        if (value is not string && value is not DateTime) throw new ArgumentException("Date should be provided as string or datetime type");
        var dateAsString = value as string ?? ((DateTime)value).ToShortDateString();
        var separator = '\0';
        // '.' is checked first, so text containing both separators is split on '.'.
        if (dateAsString.Contains('.', Settings.Settings.StringComparisonType))
            separator = '.';
        else if (dateAsString.Contains('-', Settings.Settings.StringComparisonType))
            separator = '-';
        else
            return value;
        string month, year;
        var parts = dateAsString.Split(separator);
        // Three parts are read as day, month and year, and two parts as month and year. For
        // "aa.bb.cccc", "bb" goes to ConvertMonth and "cccc" becomes the year; any other part
        // count returns the input.
        switch (parts.Length)
        {
            case 3:
                month = DateConverter.ConvertMonth(parts[1]);
                year = parts[2];
                break;
            case 2:
                month = DateConverter.ConvertMonth(parts[0]);
                year = parts[1];
                break;

            default:
                return value;
        }
        ;
        return $"{month} {year}";
    }
}
