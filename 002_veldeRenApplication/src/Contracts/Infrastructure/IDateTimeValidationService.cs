/*
 * Declares an async check of a given time against a tolerance set, in seconds, through
 * SetAllowedTimeDifferenceInSeconds.
 */
using System;
using System.Threading.Tasks;

namespace veldeRen.Application.Contracts.Infrastructure;

public interface IDateTimeValidationService
{
    Task<bool> IsDateTimeValidAsync(DateTimeOffset currentDateTime);

    void SetAllowedTimeDifferenceInSeconds(int allowedTimeDifferenceInSeconds);
}
