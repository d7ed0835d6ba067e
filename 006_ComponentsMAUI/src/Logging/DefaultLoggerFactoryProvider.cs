using Microsoft.Extensions.Logging;

namespace Components.MAUI.Logging;

/// <summary>
/// Provides the default debug logger factory depending on the platform.
/// </summary>
public class DefaultLoggerFactoryProvider : ILoggerFactoryProvider
{
    /// <summary>
    /// Gets the debug logger factory object.
    /// </summary>
    /// <returns>The debug logger factory object.</returns>
    public ILoggerFactory GetLoggerFactory()
    {
        // Each call builds a new factory that the caller owns and should dispose; output goes only
        // to the debug logger.
        return LoggerFactory.Create(cfg => cfg.AddDebug());
    }
}
