using System.Globalization;
using Components.MAUI.Localization;

namespace veldeRen.Converters;

/// <summary>
/// Ride history keeps the weight category increase as the text "true" or "false"; it is shown as
/// a translated yes or no.
/// </summary>
public class CategoryIncreaseConstToStringConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        => string.Equals(value as string, "true", StringComparison.OrdinalIgnoreCase)
            ? LocalizationResourceManager.Instance["Yes"].ToString()
            : LocalizationResourceManager.Instance["No"].ToString();

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
}
