/*
 * Opens the application's page in the store, asynchronously.
 */
namespace veldeRen.Application.Contracts;

public interface IApplicationStoreService
{
    Task OpenAppInStoreAsync();
}
