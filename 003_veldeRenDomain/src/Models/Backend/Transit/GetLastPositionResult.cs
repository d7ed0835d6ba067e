/*
 * Combines the last application position with the last ZSL position; it has the same shape as
 * GetZslPositionResult.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.Backend.Transit;

[ExcludeFromCodeCoverage]
public class GetLastPositionResult
{
    public ApplicationLastPosition ApplicationLastPosition { get; set; }

    public ZslLastPosition ZslLastPosition { get; set; }
}
