/*
 * Exception type that carries only a message supplied by the caller and is left out of coverage
 * reports.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Exceptions;

[ExcludeFromCodeCoverage]
public class RsaKeysException : Exception
{
    public RsaKeysException(string message)
        : base(message)
    {
    }
}
