/*
 * Holds a match flag plus a dictionary that is created empty and can be filled but not replaced.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.Payments.Url;

[ExcludeFromCodeCoverage]
public class IsMatchingSchemaResult
{
    public bool IsMatching { get; set; }

    public Dictionary<string, string> Data { get; } = new();
}
