/*
 * Declares an injectable clock: local time, local and UTC offsets, and the Unix epoch.
 */
using System;

namespace veldeRen.Application.Contracts.Infrastructure;

public interface IDateTimeService
{
    DateTime Now { get; }

    DateTimeOffset NowOffset { get; }

    DateTimeOffset UtcNowOffset { get; }

    DateTime UnixEpoch { get; }
}
