/*
 * Contract reporting whether background fetch is switched on.
 */
namespace veldeRen.Application.Contracts.Providers;

public interface IBackgroundFetchFlagProvider
{
    bool IsBackgroundFetchOn();
}
