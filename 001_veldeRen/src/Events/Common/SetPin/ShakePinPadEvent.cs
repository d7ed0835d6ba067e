/*
 * Prism event type with no payload, published and subscribed through the aggregator.
 */
using System.Diagnostics.CodeAnalysis;
using Prism.Events;

namespace veldeRen.Events.Common.SetPin;

[ExcludeFromCodeCoverage]
public class ShakePinPadEvent : PubSubEvent
{
}
