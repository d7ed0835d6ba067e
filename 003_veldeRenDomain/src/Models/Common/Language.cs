/*
 * A language entry with a code, a name and an icon; Code can only be set when the object is
 * created.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.Common;

[ExcludeFromCodeCoverage]
public class Language
{
    public string Code { get; init; } = null;

    public string Name { get; set; } = null;

    public string Icon { get; set; } = null;
}
