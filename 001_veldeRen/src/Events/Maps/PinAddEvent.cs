/*
 * Prism event type carrying latitude, longitude and a string type as its payload.
 */
using System.Diagnostics.CodeAnalysis;
using Prism.Events;

namespace veldeRen.Events.Maps;

[ExcludeFromCodeCoverage]
public class PinAddEvent : PubSubEvent<(double latitude, double longitude, string type)>
{
}
