/*
 * Maps string keys to lists of SENT records; Data starts as an empty dictionary, not null.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.Backend.SENT;

[ExcludeFromCodeCoverage]
public class SentResult
{
    public Dictionary<string, List<SentModel>> Data { get; set; } = new();
}
