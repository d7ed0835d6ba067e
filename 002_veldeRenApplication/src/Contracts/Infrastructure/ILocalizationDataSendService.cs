/*
 * Declares sending location data for one TargetSystemType in packages of a given size, with an
 * optional async callback for outdated data.
 */
using System;
using System.Threading.Tasks;
using veldeRen.Domain.Enums;

namespace veldeRen.Application.Contracts.Infrastructure;

public interface ILocalizationDataSendService
{
    Task SendLocalizationDataAsync(
        TargetSystemType targetSystemType,
        int packageSize,
        Func<Task> onLocationDataOutdated = null);
}
