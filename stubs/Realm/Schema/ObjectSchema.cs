// Stands in for Realm: the schema description that generated classes build in their static constructors.
namespace Realms.Schema;

public class ObjectSchema
{
    private ObjectSchema(string name, ObjectType baseType, IReadOnlyList<Property> properties)
    {
        Name = name;
        BaseType = baseType;
        Properties = properties;
    }

    public enum ObjectType
    {
        RealmObject,
        EmbeddedObject,
    }

    public string Name { get; }

    public ObjectType BaseType { get; }

    public IReadOnlyList<Property> Properties { get; }

    public class Builder
    {
        private readonly string _name;
        private readonly ObjectType _type;
        private readonly List<Property> _properties = new();

        public Builder(string name, ObjectType schemaType = ObjectType.RealmObject)
        {
            _name = name;
            _type = schemaType;
        }

        public Builder Add(Property property)
        {
            if (_properties.Any(p => p.Name == property.Name))
            {
                throw new ArgumentException($"A property named {property.Name} already exists.");
            }

            _properties.Add(property);
            return this;
        }

        public ObjectSchema Build() => new(_name, _type, _properties.ToArray());
    }
}

public readonly struct Property
{
    private Property(string name, RealmValueType type, bool isPrimaryKey, IndexType indexType, bool isNullable, string managedName)
    {
        Name = name;
        Type = type;
        IsPrimaryKey = isPrimaryKey;
        IndexType = indexType;
        IsNullable = isNullable;
        ManagedName = managedName ?? name;
    }

    public string Name { get; }

    public RealmValueType Type { get; }

    public bool IsPrimaryKey { get; }

    public IndexType IndexType { get; }

    public bool IsNullable { get; }

    public string ManagedName { get; }

    public static Property Primitive(string name, RealmValueType type, bool isPrimaryKey = false, IndexType indexType = IndexType.None, bool isNullable = false, string managedName = null) =>
        new(name, type, isPrimaryKey, indexType, isNullable, managedName);

    public static Property RealmValue(string name, string managedName = null) =>
        new(name, RealmValueType.Null, false, IndexType.None, true, managedName);
}
