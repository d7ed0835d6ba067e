/*
 * Converts a string description into screen-reader text by appending a fixed role suffix chosen by
 * a Role converter parameter.
 */
using System;
using System.Globalization;
using Components.MAUI.Accessibility;
using Microsoft.Maui.Controls;

namespace Components.MAUI.Converters.Accessibility;

public class DescriptionConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Null passes through as null. Non-string values throw, and a missing parameter returns
        // the text unchanged.
        if (value == null)
            return null;

        if (value.GetType() != typeof(string))
            throw new ArgumentException("Description value has to be of string type");

        if (parameter == null)
            return value;

        if (parameter.GetType() != typeof(Role))
            throw new ArgumentException("You must provide parameter of type Role");

        return GetSemanticDescription((string)value, (Role)parameter);
    }

    /// <summary>
    /// Returns the value unchanged and does not strip any appended suffix.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => value;

    private static string GetSemanticDescription(string description, Role role)
    {
        // "Close" with Role.Button gives "Close, Przycisk". Role.Default returns the text as it
        // is, and any other Role value throws NotImplementedException.
        return role switch
        {
            Role.Button => description + ", Przycisk",
            Role.Image => description + ", Obrazek",
            Role.Default => description ?? "",
            _ => throw new NotImplementedException("Description for provided role not implemented")
        };
    }
}
