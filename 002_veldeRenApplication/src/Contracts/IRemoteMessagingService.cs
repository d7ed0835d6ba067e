/*
 * Fetches a remote messaging token asynchronously.
 */
namespace veldeRen.Application.Contracts;

public interface IRemoteMessagingService
{
    Task<string> GetTokenAsync();
}
