/*
 * NameAttribute subtype giving a Setting member its stored key name, kept apart from the iOS one.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Attributes;

[ExcludeFromCodeCoverage]
public class SettingNameAttribute
    : NameAttribute
{
    public SettingNameAttribute(string name)
        : base(name)
    {
    }
}
