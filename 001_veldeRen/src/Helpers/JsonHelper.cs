using System.Diagnostics.CodeAnalysis;
using System.Text.Json;
using System.Text.Json.Serialization;
using veldeRen.Helpers.Interfaces;

namespace veldeRen.Helpers;

[ExcludeFromCodeCoverage]
public class JsonHelper : IJsonHelper
{
    /// <summary>
    /// Preserve writes $id and $ref markers, so shared or cyclic references serialize without
    /// failing, and the output is indented.
    /// </summary>
    public string Serialize(object toSerialize)
    {
        return JsonSerializer.Serialize(toSerialize, new JsonSerializerOptions()
        {
            WriteIndented = true,
            ReferenceHandler = ReferenceHandler.Preserve,
        });
    }

    public T Deserialize<T>(string json)
    {
        // Uses the same reference handling as Serialize, so the reference markers it writes are
        // resolved here.
        return JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions()
        {
            ReferenceHandler = ReferenceHandler.Preserve,
        });
    }
}
