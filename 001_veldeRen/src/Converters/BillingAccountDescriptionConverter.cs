using System.Globalization;
using veldeRen.Application.Models;

namespace veldeRen.Converters;

/// <summary>
/// One spoken description of a billing account card: name, number and, when known, the balance.
/// </summary>
public class BillingAccountDescriptionConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is not BillingAccountDto account)
            return string.Empty;

        var parts = new List<string> { account.AccountName, $"{account.AccountId}" };
        if (account.Balance is not null)
            parts.Add($"{account.Balance.Value.ToString("N2", culture)} zł");

        return string.Join(", ", parts.Where(x => !string.IsNullOrEmpty(x)));
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
}
