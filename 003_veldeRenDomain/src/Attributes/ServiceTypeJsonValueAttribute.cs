/*
 * Holds the exact JSON string that ServiceTypeConverter writes and reads for one ServiceType
 * member.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Attributes;

[ExcludeFromCodeCoverage]
public class ServiceTypeJsonValueAttribute : Attribute
{
    public ServiceTypeJsonValueAttribute(string name) => Name = name;

    public string Name { get; }
}
