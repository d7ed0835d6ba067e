using System.Globalization;

namespace veldeRen.Converters;

/// <summary>
/// Gives the vehicle picture for a category (int or its text); unknown or missing categories get
/// the generic car icon.
/// </summary>
public class CategoryToVehicleImageNameConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        var category = value switch
        {
            int number => number,
            string text when int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var number) => number,
            _ => (int?)null
        };

        return category is null ? "car_icon" : $"vehicle_category_{category}";
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
}
