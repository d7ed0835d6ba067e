/*
 * Holds the last application position and the last ZSL position; it has the same shape as
 * GetLastPositionResult.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.Backend.Transit;

[ExcludeFromCodeCoverage]
public class GetZslPositionResult
{
    public ApplicationLastPosition ApplicationLastPosition { get; set; }

    public ZslLastPosition ZslLastPosition { get; set; }
}
