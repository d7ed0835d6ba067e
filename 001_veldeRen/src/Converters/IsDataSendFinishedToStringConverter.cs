/*
 * Turns the ride's data-sent flag into translated status text for display.
 */
using System.Globalization;
using Components.MAUI.Localization;

namespace veldeRen.Converters;

/// <summary>
/// Shows whether the ride's data has been sent.
/// </summary>
public class IsDataSendFinishedToStringConverter : IValueConverter
{
    /// <summary>
    /// Only a boxed true counts as finished; false, null or a value of any other type reads as
    /// still in progress.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        => value is true
            ? LocalizationResourceManager.Instance["DataSendFinished"].ToString()
            : LocalizationResourceManager.Instance["DataSendInProgress"].ToString();

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
}
