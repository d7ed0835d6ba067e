/*
 * A batch of log entries; Logs starts as an empty list, so entries can be added without a null
 * check.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.Backend.Logs;

[ExcludeFromCodeCoverage]
public class MobileApplicationEvent
{
    public IList<Log> Logs { get; init; } = new List<Log>();
}
