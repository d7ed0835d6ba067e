/*
 * Prism event type whose payload is a latitude and longitude pair of doubles.
 */
using System.Diagnostics.CodeAnalysis;
using Prism.Events;

namespace veldeRen.Events.Maps;

[ExcludeFromCodeCoverage]
public class ChangeLocationEvent : PubSubEvent<(double latitude, double longitude)>
{
}
