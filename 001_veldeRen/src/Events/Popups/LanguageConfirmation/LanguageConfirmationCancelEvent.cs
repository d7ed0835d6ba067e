/*
 * Prism event type with no payload, exchanged through the event aggregator.
 */
using System.Diagnostics.CodeAnalysis;
using Prism.Events;

namespace veldeRen.Events.Popups.LanguageConfirmation;

[ExcludeFromCodeCoverage]
public class LanguageConfirmationCancelEvent : PubSubEvent
{
}
