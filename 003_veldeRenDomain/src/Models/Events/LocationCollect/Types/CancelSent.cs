using System.Diagnostics.CodeAnalysis;
using veldeRen.Domain.Models.Events.LocationCollect.Types.Base;

namespace veldeRen.Domain.Models.Events.LocationCollect.Types;

/// <summary>
/// SENT cancel event; it never carries coordinates.
/// </summary>
[ExcludeFromCodeCoverage]
public class CancelSent : EventTypeBase
{
    public string SentNumber { get; set; }
}
