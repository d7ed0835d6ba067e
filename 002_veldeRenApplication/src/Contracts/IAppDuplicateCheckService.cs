/*
 * Reports asynchronously whether the app is detected as duplicated.
 */
namespace veldeRen.Application.Contracts;

public interface IAppDuplicateCheckService
{
    Task<bool> IsAppDuplicatedAsync();
}
