/*
 * System.Text.Json converter that stores a DateTimeOffset as a whole number of Unix seconds.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace veldeRen.Domain.Converters.Json;

[ExcludeFromCodeCoverage]
public class UnixTimestampInSecondsJsonConverter : JsonConverter<DateTimeOffset>
{
    public override DateTimeOffset Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        // Any token that is not a number, such as a quoted string or null, is rejected here.
        if (reader.TokenType != JsonTokenType.Number)
        {
            throw new JsonException();
        }

        var unixTimestamp = reader.GetInt64();
        // The instant stays the same, but it is given in the machine's local offset.
        return DateTimeOffset.FromUnixTimeSeconds(unixTimestamp).ToLocalTime();
    }

    public override void Write(Utf8JsonWriter writer, DateTimeOffset value, JsonSerializerOptions options)
    {
        // The sub-second part is cut off, so an instant 1.9 s after the epoch is written as 1.
        writer?.WriteNumberValue(value.ToUniversalTime().ToUnixTimeSeconds());
    }
}
