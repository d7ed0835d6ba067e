/*
 * Prism event type with no payload, shared through the event aggregator.
 */
using System.Diagnostics.CodeAnalysis;
using Prism.Events;

namespace veldeRen.Events.Common;

[ExcludeFromCodeCoverage]
public class BiometricsLoginOccuredEvent : PubSubEvent
{
}
