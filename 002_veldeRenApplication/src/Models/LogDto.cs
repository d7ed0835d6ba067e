/*
 * Log entry for display: numeric id, date as text, tag type and description.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Application.Models;

[ExcludeFromCodeCoverage]
public class LogDto
{
    public long Id { get; set; }

    public string Date { get; set; }

    public string TagType { get; set; }

    public string Description { get; set; }
}
