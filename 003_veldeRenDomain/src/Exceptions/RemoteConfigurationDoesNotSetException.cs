/*
 * Exception with a parameterless constructor that always uses the fixed message "Remote
 * configuration is not set", so callers cannot supply their own text.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Exceptions;

[ExcludeFromCodeCoverage]
public class RemoteConfigurationDoesNotSetException : Exception
{
    public RemoteConfigurationDoesNotSetException()
        : base("Remote configuration is not set")
    {
    }
}
