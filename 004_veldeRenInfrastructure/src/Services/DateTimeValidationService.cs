/*
 * Checks a device time against the backend status timestamp and accepts it when the two lie within
 * a tolerance that starts at 10 seconds and can be changed at run time.
 */
using veldeRen.Application.Contracts.Infrastructure;

namespace veldeRen.Infrastructure.Services;

public class DateTimeValidationService : IDateTimeValidationService
{
    private readonly IBackendService _backendService;
    private int _allowedTimeDifferenceInSeconds;

    public DateTimeValidationService(
        IBackendService backendService)
    {
        _backendService = backendService;
        _allowedTimeDifferenceInSeconds = 10;
    }

    public async Task<bool> IsDateTimeValidAsync(DateTimeOffset currentDateTime)
    {
        var status = await _backendService.GetStatusAsync(false, CancellationToken.None);

        // Both bounds are inclusive and measured in Unix seconds: for a device time of 1000 and a
        // tolerance of 10, a backend stamp of 1011 fails here, 990 passes below and 989 fails
        // below.
        if (status.DateTimestamp > currentDateTime.ToUnixTimeSeconds() + _allowedTimeDifferenceInSeconds)
        {
            return false;
        }

        return status.DateTimestamp >= currentDateTime.ToUnixTimeSeconds() - _allowedTimeDifferenceInSeconds;
    }

    public void SetAllowedTimeDifferenceInSeconds(int allowedTimeDifferenceInSeconds) =>
        _allowedTimeDifferenceInSeconds = allowedTimeDifferenceInSeconds;
}
