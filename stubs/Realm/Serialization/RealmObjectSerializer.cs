// Stands in for Realm: BSON serializers of stored classes, registered with MongoDB.Bson.
using MongoDB.Bson;
using MongoDB.Bson.IO;
using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.Serializers;

namespace Realms.Serialization;

public static class RealmObjectSerializer
{
    static RealmObjectSerializer() => BsonSerializer.TryRegisterSerializer(new RealmValueSerializer());

    /// <summary>Makes the serializer the one MongoDB.Bson uses for its class.</summary>
    public static void Register<T>(RealmObjectSerializerBase<T> serializer)
        where T : IRealmObjectBase => BsonSerializer.TryRegisterSerializer(serializer);
}

/// <summary>Writes an object as a document of its stored values and reads it back field by field.</summary>
public abstract class RealmObjectSerializerBase<T> : SerializerBase<T>
    where T : IRealmObjectBase
{
    public abstract string SchemaName { get; }

    public override void Serialize(BsonSerializationContext context, BsonSerializationArgs args, T value)
    {
        if (value is null)
        {
            context.Writer.WriteNull();
            return;
        }

        SerializeValue(context, args, value);
    }

    public override T Deserialize(BsonDeserializationContext context, BsonDeserializationArgs args)
    {
        if (context.Reader.CurrentBsonType == BsonType.Null)
        {
            context.Reader.ReadNull();
            return default;
        }

        var instance = CreateInstance();
        context.Reader.ReadStartDocument();
        while (context.Reader.ReadBsonType() != BsonType.EndOfDocument)
        {
            var name = context.Reader.ReadName();
            switch (context.Reader.CurrentBsonType)
            {
                case BsonType.Array:
                    context.Reader.ReadStartArray();
                    while (context.Reader.ReadBsonType() != BsonType.EndOfDocument)
                    {
                        ReadArrayElement(instance, name, context);
                    }

                    context.Reader.ReadEndArray();
                    break;
                case BsonType.Document when !IsObjectField(name):
                    context.Reader.ReadStartDocument();
                    while (context.Reader.ReadBsonType() != BsonType.EndOfDocument)
                    {
                        ReadDocumentField(instance, name, context.Reader.ReadName(), context);
                    }

                    context.Reader.ReadEndDocument();
                    break;
                default:
                    ReadValue(instance, name, context);
                    break;
            }
        }

        context.Reader.ReadEndDocument();
        return instance;
    }

    protected abstract void SerializeValue(BsonSerializationContext context, BsonSerializationArgs args, T value);

    protected abstract T CreateInstance();

    protected abstract void ReadValue(T instance, string name, BsonDeserializationContext context);

    protected abstract void ReadArrayElement(T instance, string name, BsonDeserializationContext context);

    protected abstract void ReadDocumentField(T instance, string name, string fieldName, BsonDeserializationContext context);

    protected void WriteValue<TValue>(BsonSerializationContext context, BsonSerializationArgs args, string name, TValue value)
    {
        context.Writer.WriteName(name);
        BsonSerializer.LookupSerializer<TValue>().Serialize(context, value);
    }

    /// <summary>A document field that holds a whole object (read by ReadValue), not a dictionary.</summary>
    private static bool IsObjectField(string name) =>
        typeof(T).GetProperties().Any(p => StoredProperties.StoredName(p) == name && typeof(IRealmObjectBase).IsAssignableFrom(p.PropertyType));
}

/// <summary>RealmValue as the BSON value it holds.</summary>
internal sealed class RealmValueSerializer : SerializerBase<RealmValue>
{
    public override void Serialize(BsonSerializationContext context, BsonSerializationArgs args, RealmValue value)
    {
        var any = value.AsAny();
        if (any is null)
        {
            context.Writer.WriteNull();
            return;
        }

        BsonSerializer.LookupSerializer(any.GetType()).Serialize(context, any);
    }

    public override RealmValue Deserialize(BsonDeserializationContext context, BsonDeserializationArgs args)
    {
        var value = BsonSerializer.LookupSerializer<BsonValue>().Deserialize(context);
        return value.BsonType switch
        {
            BsonType.Null => RealmValue.Null,
            BsonType.String => value.AsString,
            BsonType.Boolean => value.AsBoolean,
            BsonType.Int32 => value.AsInt32,
            BsonType.Int64 => value.AsInt64,
            BsonType.Double => value.AsDouble,
            BsonType.DateTime => new DateTimeOffset(value.ToUniversalTime()),
            _ => RealmValue.FromObject(BsonTypeMapper.MapToDotNetValue(value)),
        };
    }
}
