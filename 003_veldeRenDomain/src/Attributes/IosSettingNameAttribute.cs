/*
 * NameAttribute subtype that lets a Setting member carry a separate iOS key name.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Attributes;

[ExcludeFromCodeCoverage]
public class IosSettingNameAttribute
    : NameAttribute
{
    public IosSettingNameAttribute(string name)
        : base(name)
    {
    }
}
