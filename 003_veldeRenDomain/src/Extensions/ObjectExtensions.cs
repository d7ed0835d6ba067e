/*
 * Finds attribute T on the field whose name matches the object's ToString text. For an enum value
 * such as Color.Red, ToString gives "Red", and GetField("Red") finds that member.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;

namespace veldeRen.Domain.Extensions;

[ExcludeFromCodeCoverage]
public static class ObjectExtensions
{
    public static T GetObjectAttribute<T>(this object obj) where T : Attribute
    {
        ArgumentNullException.ThrowIfNull(obj);
        var value = obj.ToString();

        // A blank name cannot match any field, so this returns null here instead of calling
        // GetField.
        if (string.IsNullOrWhiteSpace(value))
        {
            return default;
        }

        // If no field has that name, as with most non-enum objects, the result is null.
        return obj.GetType().GetField(value)?.GetCustomAttribute<T>();
    }
}
