/*
 * Prism event type with no payload, raised and handled via the aggregator.
 */
using System.Diagnostics.CodeAnalysis;
using Prism.Events;

namespace veldeRen.Events.Sent;

[ExcludeFromCodeCoverage]
public class SentListUpdated:PubSubEvent
{
}
