// Stand-in for CommunityToolkit.Maui.Converters: InvertedBoolConverter, IsListNullOrEmptyConverter,
// IsListNotNullOrEmptyConverter, each usable as a resource and as a markup extension.
using System.Collections;
using System.Globalization;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace CommunityToolkit.Maui.Converters
{
    public abstract class BaseConverterOneWay<TFrom, TTo> : BindableObject, IValueConverter, IMarkupExtension<IValueConverter>
    {
        public abstract TTo ConvertFrom(TFrom value, CultureInfo? culture);

        /// <summary>
        /// The target type and parameter are ignored and the value is cast straight to TFrom, so a
        /// value of another type fails with a cast error; the toolkit's converters check the type
        /// first and throw ArgumentException.
        /// </summary>
        public virtual object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture) =>
            ConvertFrom((TFrom)value!, culture);

        public virtual object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) =>
            throw new NotSupportedException($"{GetType().Name} converts one way only.");

        public IValueConverter ProvideValue(IServiceProvider serviceProvider) => this;
        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => this;
    }

    public class InvertedBoolConverter : BaseConverterOneWay<bool, bool>
    {
        public override bool ConvertFrom(bool value, CultureInfo? culture = null) => !value;

        public override object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) =>
            value is bool b ? !b : throw new ArgumentException("Value must be a bool.", nameof(value));
    }

    public class IsListNullOrEmptyConverter : BaseConverterOneWay<IEnumerable?, bool>
    {
        public override bool ConvertFrom(IEnumerable? value, CultureInfo? culture = null) =>
            value is null || !value.GetEnumerator().MoveNext();
    }

    public class IsListNotNullOrEmptyConverter : BaseConverterOneWay<IEnumerable?, bool>
    {
        public override bool ConvertFrom(IEnumerable? value, CultureInfo? culture = null) =>
            value is not null && value.GetEnumerator().MoveNext();
    }
}
