using System.Globalization;

namespace veldeRen.Converters;

/// <summary>
/// Formats a balance stored as an invariant-culture number string (ride history) as an amount in
/// złoty; text that is not a number is shown as it is.
/// </summary>
public class BalanceValueToPriceFormatConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is string text && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var amount))
            return $"{amount.ToString("N2", culture)} zł";

        return value;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
}
