/*
 * Tags that sort log entries: App, Net, GPS and RideCoord.
 */
namespace veldeRen.Domain.Enums;

public enum LoggingTagType
{
    App,

    Net,

    GPS,

    RideCoord
}
