// Stands in for Realm: the logging namespace (the code only imports it).
namespace Realms.Logging;

public enum LogLevel
{
    All,
    Trace,
    Debug,
    Info,
    Warn,
    Error,
    Fatal,
    Off,
}
