/*
 * Converts ServiceType to and from the strings in its ServiceTypeJsonValue tags instead of the
 * member names. Writing reads the tag from the value and writes null if the value or its tag is
 * missing. Reading scans the enum's tags for one that matches.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using veldeRen.Domain.Attributes;
using veldeRen.Domain.Enums;
using veldeRen.Domain.Extensions;

namespace veldeRen.Domain.Converters.Json;

[ExcludeFromCodeCoverage]
public class ServiceTypeConverter : StringEnumConverter
{
    public override void WriteJson([NotNull] JsonWriter writer, object? value, JsonSerializer serializer)
        => writer.WriteValue(value?.GetObjectAttribute<ServiceTypeJsonValueAttribute>()?.Name);

    public override object ReadJson([NotNull] JsonReader reader, Type objectType, object? existingValue,
        JsonSerializer serializer)
    {
        // objectType is ignored, so the result is always a ServiceType; the public static fields
        // of an enum are its members.
        var fields = typeof(ServiceType).GetFields(BindingFlags.Public | BindingFlags.Static);

        foreach (var field in fields)
        {
            var attribute = field.GetCustomAttribute<ServiceTypeJsonValueAttribute>();
            // The match is ordinal and case-sensitive: "startSent" gives StartSent, while
            // "StartSent" or a JSON null matches no tag and ends in ArgumentException.
            if (attribute?.Name == (string)reader.Value!)
            {
                return (ServiceType)(field.GetValue(null) ?? throw new ArgumentException("Invalid service type"));
            }
        }

        throw new ArgumentException("Invalid service type");
    }
}
