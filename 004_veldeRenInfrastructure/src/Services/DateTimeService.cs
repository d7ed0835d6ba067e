/*
 * Exposes the current local time, local and UTC offsets and the Unix epoch behind an interface
 * that callers depend on instead of the static clock.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Application.Contracts.Infrastructure;

namespace veldeRen.Infrastructure.Services;

[ExcludeFromCodeCoverage]
public class DateTimeService : IDateTimeService
{
    public DateTime Now => DateTime.Now;
    public DateTimeOffset NowOffset => DateTimeOffset.Now;
    public DateTimeOffset UtcNowOffset => DateTimeOffset.UtcNow;
    public DateTime UnixEpoch => DateTime.UnixEpoch;
}
