/*
 * Lists the message ids to confirm; the list starts empty, so it is never null by default.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.Backend.Messages;

[ExcludeFromCodeCoverage]
public class ConfirmMessagesParameters
{
    public IList<string> MessageIds { get; init; } = new List<string>();
}
