/*
 * Formats a DateTime as a readable date, hour and minutes. The input is returned unchanged when it
 * is not a DateTime or when any step throws.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace Components.MAUI.Converters;

public class ReadableDateTimeConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {

        DateTime date;

        try
        {
            if (value is DateTime d)
            {
                date = d;
            }
            else
            {
                throw new ArgumentException("Date should be provided as datetime type");
            }



            // The short date pattern follows the current culture.
            string dateStr = date.ToShortDateString();
            string datePart = DateConverter.ConvertFullDate(dateStr);

            string timeStr = date.TimeOfDay.ToString();
            // TimeOfDay.ToString gives hh:mm:ss, so 09:05:30 splits into 09, 05 and 30. The hour
            // goes through ConvertHour, the minutes 05 are appended as they are, and the seconds
            // are dropped.
            string[] time = timeStr.Split(':');
            string hourPart = DateConverter.ConvertHour(time[0]);

            return $"{datePart} {hourPart} {time[1]}";
        }
        catch (Exception)
        {
            return value;
        }
    }
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => value;
}
