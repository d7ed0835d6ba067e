using System.Globalization;

namespace veldeRen.Converters;

/// <summary>
/// The whole part of a balance as shown in large print, e.g. 1 234,56 gives "1 234"; the rest comes
/// from BalanceRemainderFormatConverter.
/// </summary>
public class BalanceMainValueFormatConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is not double amount)
            return string.Empty;

        var text = amount.ToString("N2", culture);
        return text[..text.LastIndexOf(culture.NumberFormat.NumberDecimalSeparator, StringComparison.Ordinal)];
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
}
