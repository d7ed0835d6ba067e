/*
 * Declares a single method that hands out an ILoggerFactory from Microsoft.Extensions.Logging.
 */
using Microsoft.Extensions.Logging;

namespace Components.MAUI.Logging;

public interface ILoggerFactoryProvider
{
    ILoggerFactory GetLoggerFactory();
}
