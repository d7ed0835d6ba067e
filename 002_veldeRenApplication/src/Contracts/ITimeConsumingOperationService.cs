/*
 * Declares running an async operation behind a loader. hideLoaderOnFinish defaults to true and
 * millisecondsDelay defaults to 0.
 */
using System;
using System.Threading.Tasks;

namespace veldeRen.Application.Contracts;

public interface ITimeConsumingOperationService
{
    Task PerformWithLoader(
        Func<Task> operation,
        bool hideLoaderOnFinish = true,
        int millisecondsDelay = 0);
}
