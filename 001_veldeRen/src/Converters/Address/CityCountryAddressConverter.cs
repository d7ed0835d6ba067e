using System.Globalization;

namespace veldeRen.Converters.Address;

/// <summary>
/// Shows an address as "city, country", leaving out whichever part is missing.
/// </summary>
public class CityCountryAddressConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        => value is Domain.Models.Backend.SENT.Address address
            ? string.Join(", ", new[] { address.City, address.Country }.Where(x => !string.IsNullOrWhiteSpace(x)))
            : string.Empty;

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
}
