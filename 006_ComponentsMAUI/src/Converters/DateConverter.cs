/*
 * Turns numeric date and hour strings into Polish words. ConvertFullDate splits a day, month and
 * year string and joins the spelled-out day and month with the unchanged year. The day, month and
 * hour helpers first drop zeros from input that starts with '0', then look the number up in a
 * fixed table. Unknown days and hours are returned as given, while an unknown month throws;
 * ConvertFullDate catches that and falls back to its input.
 */
using System.Diagnostics.CodeAnalysis;

namespace Components.MAUI.Converters;

public static class DateConverter
{
    public static string ConvertFullDate([NotNull] string dateString)
    {
        try
        {
            // A period wins over a comma as the separator, e.g. "05.03.2021" or "05,03,2021"; a
            // string with neither throws and so comes back unchanged.
            var splittedDate = dateString.Contains('.', Settings.Settings.StringComparisonType) ? dateString.Split('.') : dateString.Contains(',', Settings.Settings.StringComparisonType) ? dateString.Split(',') : throw new ArgumentException("Invalid date format");
            // Only the first three parts are used, and fewer parts throw an index error that is
            // caught below. Example: "05.03.2021" gives "piąty marzec 2021".
            return $"{ConvertDay(splittedDate[0])} {ConvertMonth(splittedDate[1])} {ConvertYear(splittedDate[2])}";
        }
        catch (Exception)
        {
            // Any failure, such as a bad month or a missing part, returns the input unchanged.
            return dateString;
        }
    }

    public static string ConvertDay(string dayString)
    {
        // Only input beginning with '0' is touched, and then every '0' in it is removed, so "07"
        // becomes "7".
        if (!string.IsNullOrWhiteSpace(dayString) && dayString[0] == '0')
        {
            dayString = dayString.Replace("0", string.Empty, Settings.Settings.StringComparisonType);
        }

        return dayString switch
        {
            "1" => "pierwszy",
            "2" => "drugi",
            "3" => "trzeci",
            "4" => "czwarty",
            "5" => "piąty",
            "6" => "szósty",
            "7" => "siódmy",
            "8" => "ósmy",
            "9" => "dziewiąty",
            "10" => "dziesiąty",
            "11" => "jedenasty",
            "12" => "dwunasty",
            "13" => "trzynasty",
            "14" => "czternasty",
            "15" => "piętnasty",
            "16" => "szesnasty",
            "17" => "siedemnasty",
            "18" => "osiemnasty",
            "19" => "dziewiętnasty",
            "20" => "dwudziesty",
            "21" => "dwudziesty pierwszy",
            "22" => "dwudziesty drugi",
            "23" => "dwudziesty trzeci",
            "24" => "dwudziesty czwarty",
            "25" => "dwudziesty piąty",
            "26" => "dwudziesty szósty",
            "27" => "dwudziesty siódmy",
            "28" => "dwudziesty ósmy",
            "29" => "dwudziesty dziewiąty",
            "30" => "trzydziesty",
            "31" => "trzydziesty pierwszy",
            _ => dayString
        };
    }

    public static string ConvertMonth(string monthString)
    {
        if (!string.IsNullOrWhiteSpace(monthString) && monthString[0] == '0')
        {
            monthString = monthString.Replace("0", string.Empty, Settings.Settings.StringComparisonType);
        }

        // Months outside 1 to 12 throw ArgumentOutOfRangeException instead of passing through like
        // days and hours.
        return monthString switch
        {
            "1" => "styczeń",
            "2" => "luty",
            "3" => "marzec",
            "4" => "kwiecień",
            "5" => "maj",
            "6" => "czerwiec",
            "7" => "lipiec",
            "8" => "sierpień",
            "9" => "wrzesień",
            "10" => "październik",
            "11" => "listopad",
            "12" => "grudzień",
            _ => throw new ArgumentOutOfRangeException(nameof(monthString), monthString, "Invalid month string")
        };
    }

    public static string ConvertHour(string hourString)
    {
        if (!string.IsNullOrWhiteSpace(hourString) && hourString[0] == '0')
        {
            // Uses the same zero stripping as days, e.g. "09" becomes "9" and maps to "dziewiąta";
            // only hours 1 to 24 have words.
            hourString = hourString.TrimStart().Replace("0", string.Empty, Settings.Settings.StringComparisonType);
        }

        return hourString switch
        {
            "1" => "pierwsza",
            "2" => "druga",
            "3" => "trzecia",
            "4" => "czwarta",
            "5" => "piąta",
            "6" => "szósta",
            "7" => "siódma",
            "8" => "ósma",
            "9" => "dziewiąta",
            "10" => "dziesiąta",
            "11" => "jedenasta",
            "12" => "dwunasta",
            "13" => "trzynasta",
            "14" => "czternasta",
            "15" => "piętnasta",
            "16" => "szesnasta",
            "17" => "siedemnasta",
            "18" => "osiemnasta",
            "19" => "dziewiętnasta",
            "20" => "dwudziesta",
            "21" => "dwudziesta pierwsza",
            "22" => "dwudziesta druga",
            "23" => "dwudziesta trzecia",
            "24" => "dwudziesta czwarta",
            _ => hourString
        };
    }

    /// <summary>
    /// Years are kept as digits.
    /// </summary>
    public static string ConvertYear(string yearString) => yearString;
}
