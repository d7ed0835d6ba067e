/*
 * Exception type that carries only a message supplied by the caller and is left out of code
 * coverage reports.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Exceptions;

[ExcludeFromCodeCoverage]
public class AppVersionCheckException : Exception
{
    public AppVersionCheckException(string message)
        : base(message)
    {
    }
}
