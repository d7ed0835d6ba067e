/*
 * Exception type that carries only a message supplied by the caller; it adds no data of its own
 * and is left out of coverage reports.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Exceptions;

[ExcludeFromCodeCoverage]
public class RequestRejectedDueToDateException : Exception
{
    public RequestRejectedDueToDateException(string message)
        : base(message)
    {
    }
}
