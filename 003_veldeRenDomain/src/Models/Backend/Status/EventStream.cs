/*
 * Event stream connection details: an address and an authorization header value.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.Backend.Status;

[ExcludeFromCodeCoverage]
public class EventStream
{
    public string Address { get; set; }

    public string AuthorizationHeader { get; set; }
}
