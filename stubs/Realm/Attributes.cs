// Stands in for Realm: the attributes that mark stored classes and properties.
namespace Realms;

/// <summary>Name under which a class or property is stored.</summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
public sealed class MapToAttribute : Attribute
{
    public MapToAttribute(string mapping) => Mapping = mapping;

    public string Mapping { get; }
}

[AttributeUsage(AttributeTargets.Property)]
public sealed class PrimaryKeyAttribute : Attribute
{
}

[AttributeUsage(AttributeTargets.Property)]
public sealed class RequiredAttribute : Attribute
{
}

[AttributeUsage(AttributeTargets.Property)]
public sealed class IgnoredAttribute : Attribute
{
}

[AttributeUsage(AttributeTargets.All)]
public sealed class PreserveAttribute : Attribute
{
    public bool AllMembers;

    public bool Conditional;
}

[AttributeUsage(AttributeTargets.Class)]
public sealed class WovenAttribute : Attribute
{
    public WovenAttribute(Type helperType) => HelperType = helperType;

    public Type HelperType { get; }
}

[AttributeUsage(AttributeTargets.Property)]
public sealed class WovenPropertyAttribute : Attribute
{
}

[AttributeUsage(AttributeTargets.Class)]
public sealed class GeneratedAttribute : Attribute
{
}
