/*
 * Ride configuration: the last used SpoeKas id and a Sent flag.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Application.Models;

[ExcludeFromCodeCoverage]
public class RideConfigDto
{
    public long LastUsedSpoeKasId { get; set; }

    public bool Sent { get; set; }
}
