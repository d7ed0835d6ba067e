/*
 * Declares running async work under a lock, with or without a result, plus an explicit Release.
 */
using System;
using System.Threading.Tasks;

namespace veldeRen.Application.Contracts.Helpers;

public interface ISemaphoreHelper
{
    Task LockAsync(Func<Task> worker);

    Task<T> LockAsync<T>(Func<Task<T>> worker);

    void Release();
}
