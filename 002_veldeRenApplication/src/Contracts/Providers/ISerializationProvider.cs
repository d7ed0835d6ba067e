/*
 * Contract turning objects into strings and strings back into a requested type.
 */
namespace veldeRen.Application.Contracts.Providers;

public interface ISerializationProvider
{
    string Serialize(object objectToSerialize);

    T Deserialize<T>(string objectToDeserialize);
}
