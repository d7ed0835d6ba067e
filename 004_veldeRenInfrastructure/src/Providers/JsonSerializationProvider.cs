/*
 * Turns objects into JSON text and back using Newtonsoft.Json with its default settings, serving
 * as the serialization implementation behind the application's contract.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Application.Contracts.Providers;
using Newtonsoft.Json;

namespace veldeRen.Infrastructure.Providers;

[ExcludeFromCodeCoverage]
public class JsonSerializationProvider : ISerializationProvider
{
    public string Serialize(object objectToSerialize) => JsonConvert.SerializeObject(objectToSerialize);

    public T Deserialize<T>(string objectToDeserialize) =>
        JsonConvert.DeserializeObject<T>(objectToDeserialize);
}
