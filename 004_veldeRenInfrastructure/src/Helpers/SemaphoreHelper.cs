/*
 * Runs async workers one at a time, since every instance shares one static semaphore with a count
 * of one. The slot is freed in finally, so a failing worker still releases it.
 */
using veldeRen.Application.Contracts.Helpers;

namespace veldeRen.Infrastructure.Helpers;

public class SemaphoreHelper : ISemaphoreHelper
{
    private static readonly SemaphoreSlim Semaphore = new(1, 1);

    public async Task LockAsync(Func<Task> worker)
    {
        ArgumentNullException.ThrowIfNull(worker, nameof(worker));

        await Semaphore.WaitAsync();

        try
        {
            await worker();
        }
        finally
        {
            Release();
        }
    }

    public async Task<T> LockAsync<T>(Func<Task<T>> worker)
    {
        ArgumentNullException.ThrowIfNull(worker, nameof(worker));

        await Semaphore.WaitAsync();

        try
        {
            return await worker();
        }
        finally
        {
            Release();
        }
    }

    /// <summary>
    /// A release beyond the count of one is ignored rather than thrown.
    /// </summary>
    public void Release()
    {
        try
        {
            Semaphore.Release();
        }
        catch (SemaphoreFullException)
        {
            // ignored
        }
    }
}
