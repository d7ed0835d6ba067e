/*
 * Maps a ride configuration type to a translated label for the ride history card.
 */
using System.Globalization;
using Components.MAUI.Localization;
using veldeRen.Domain.Enums;

namespace veldeRen.Converters;

/// <summary>
/// Names the kind of ride on a ride history card.
/// </summary>
public class RideConfigurationTypeToStringConverter : IValueConverter
{
    /// <summary>
    /// Mixed joins both translated labels with " + ", so the card reads "&lt;tolled text&gt; +
    /// &lt;sent text&gt;"; any other value, null included, gives an empty string.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        => value switch
        {
            RideConfigurationType.Tolled => LocalizationResourceManager.Instance["TolledRide"].ToString(),
            RideConfigurationType.Sent => LocalizationResourceManager.Instance["SentRide"].ToString(),
            RideConfigurationType.Mixed => $"{LocalizationResourceManager.Instance["TolledRide"]} + {LocalizationResourceManager.Instance["SentRide"]}",
            _ => string.Empty
        };

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
}
