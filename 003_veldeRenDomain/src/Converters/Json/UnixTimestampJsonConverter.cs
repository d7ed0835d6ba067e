/*
 * System.Text.Json converter that stores a DateTimeOffset as Unix milliseconds in a JSON number.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace veldeRen.Domain.Converters.Json;

[ExcludeFromCodeCoverage]
public class UnixTimestampJsonConverter : JsonConverter<DateTimeOffset>
{
    public override DateTimeOffset Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        if (reader.TokenType != JsonTokenType.Number)
        {
            throw new JsonException();
        }

        // GetInt64 also throws for numbers such as 1.5 that don't fit in a long.
        var unixTimestamp = reader.GetInt64();
        // The result always has offset zero, whatever zone produced the number.
        return DateTimeOffset.FromUnixTimeMilliseconds(unixTimestamp);
    }

    public override void Write(Utf8JsonWriter writer, DateTimeOffset value, JsonSerializerOptions options)
    {
        // The offset plays no part, so one instant gives the same number in any zone; ticks finer
        // than a millisecond are dropped.
        writer?.WriteNumberValue(value.ToUnixTimeMilliseconds());
    }
}
