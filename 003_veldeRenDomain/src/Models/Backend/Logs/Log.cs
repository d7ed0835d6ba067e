/*
 * One log entry: date, tag and details, all kept as strings with no parsing.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.Backend.Logs;

[ExcludeFromCodeCoverage]
public class Log
{
    public string Date { get; set; }

    public string Tag { get; set; }

    public string Details { get; set; }
}
