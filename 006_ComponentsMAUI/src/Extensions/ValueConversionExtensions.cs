/*
 * Converts a value to a target type; the value must be a string on every path but the last. It
 * tries, in order, a cached TypeConverter, enum parsing, the converter named by the type's
 * TypeConverterAttribute, FontSizeConverter for double FontSize properties, and then
 * Convert.ChangeType.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using FontSizeConverter = Microsoft.Maui.Controls.FontSizeConverter;

namespace Components.MAUI.Extensions;

public static class ValueConversionExtensions
{
    /// <summary>
    /// Cache from target type to converter, filled only from TypeConverterAttribute lookups so each
    /// attribute converter is created once.
    /// </summary>
    private static readonly Dictionary<Type, TypeConverter> Converter = new();

    public static object? ConvertTo(this object value, [NotNull] Type toType, BindableProperty? bindableProperty)
    {
        if (Converter.TryGetValue(toType, out var typeConverter))
        {
            return typeConverter.ConvertFromInvariantString((string)value);
        }

        if (toType.IsEnum)
        {
            return Enum.Parse(toType, (string)value);
        }

        if (toType.Namespace is not null)
        {
            var typeConverterAttribute = toType.GetCustomAttribute<TypeConverterAttribute>(true);

            if (typeConverterAttribute?.ConverterTypeName is not null)
            {
                // Type.GetType returns null for a name it cannot resolve, which skips to the later
                // steps.
                var converterType = Type.GetType(typeConverterAttribute.ConverterTypeName);
                typeConverter = null;

                if (converterType != null)
                {
                    typeConverter = (TypeConverter?)Activator.CreateInstance(converterType);
                }

                if (typeConverter is not null)
                {
                    Converter.Add(toType, typeConverter);
                    return typeConverter.ConvertFromInvariantString((string)value);
                }
            }
        }

        // Named sizes such as "Large" need FontSizeConverter, since a plain double conversion
        // would throw on them.
        if (bindableProperty is not null && toType == typeof(double) && bindableProperty.PropertyName.Equals(nameof(Label.FontSize), Settings.Settings.StringComparisonType))
        {
            return new FontSizeConverter().ConvertFromInvariantString((string)value);
        }

        // Invariant culture makes "1.5" parse as 1.5 on every device locale.
        return Convert.ChangeType(value, toType, System.Globalization.CultureInfo.InvariantCulture);
    }
}
