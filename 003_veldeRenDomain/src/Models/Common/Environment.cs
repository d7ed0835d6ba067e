using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.Common;

/// <summary>
/// A backend environment a tester can pick: Prefix selects its settings, Name is shown.
/// </summary>
[ExcludeFromCodeCoverage]
public class Environment
{
    public string Prefix { get; set; }

    public string Name { get; set; }
}
