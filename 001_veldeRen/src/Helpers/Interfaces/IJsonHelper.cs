/*
 * Contract for serializing objects to JSON and deserializing JSON into a type.
 */
namespace veldeRen.Helpers.Interfaces
{
    public interface IJsonHelper
    {
        string Serialize(object toSerialize);
        T Deserialize<T>(string json);
    }
}
