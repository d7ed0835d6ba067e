/*
 * Exception type that carries only a caller-supplied message.
 */
namespace Components.MAUI.Exceptions;

public class AndroidFileAccessServiceException : Exception
{
    public AndroidFileAccessServiceException(string message) : base(message) { }
}
