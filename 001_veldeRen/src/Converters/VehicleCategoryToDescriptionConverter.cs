using System.Globalization;
using Components.MAUI.Localization;

namespace veldeRen.Converters;

/// <summary>
/// Describes a vehicle category through the text "VehicleCategory{category}"; a category without
/// such a text is shown as its number.
/// </summary>
public class VehicleCategoryToDescriptionConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is null)
            return string.Empty;

        var description = LocalizationResourceManager.Instance[$"VehicleCategory{value}"].ToString();
        return string.IsNullOrEmpty(description) ? value.ToString() : description;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
}
