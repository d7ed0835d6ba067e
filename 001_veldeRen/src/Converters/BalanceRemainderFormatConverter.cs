using System.Globalization;

namespace veldeRen.Converters;

/// <summary>
/// The decimal part of a balance with the currency, e.g. 1 234,56 gives ",56 zł"; the whole part
/// comes from BalanceMainValueFormatConverter.
/// </summary>
public class BalanceRemainderFormatConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is not double amount)
            return string.Empty;

        var text = amount.ToString("N2", culture);
        return $"{text[text.LastIndexOf(culture.NumberFormat.NumberDecimalSeparator, StringComparison.Ordinal)..]} zł";
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
}
