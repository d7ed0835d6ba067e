/*
 * Exception type that carries only a message supplied by the caller; it adds nothing to the base
 * Exception and is left out of coverage reports.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Exceptions;

[ExcludeFromCodeCoverage]
public class EventStoreNotConfiguredException : Exception
{
    public EventStoreNotConfiguredException(string message)
        : base(message)
    {
    }
}
