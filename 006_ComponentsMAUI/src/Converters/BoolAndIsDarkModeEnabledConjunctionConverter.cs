/*
 * Binding converter returning true only when the bound value is a true bool and the dark mode
 * setting is on; non-bool input, null included, gives false.
 */
using System.Globalization;

namespace Components.MAUI.Converters;

public class BoolAndIsDarkModeEnabledConjunctionConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is not bool b)
        {
            return false;
        }

        return b && Settings.Settings.DarkModeEnabled;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
