/*
 * Base attribute holding one string name, which the constructor sets and nothing changes later.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Attributes;

[ExcludeFromCodeCoverage]
public class NameAttribute
    : Attribute
{
    public NameAttribute(string name)
        => Name = name;

    public string Name { get; }
}
