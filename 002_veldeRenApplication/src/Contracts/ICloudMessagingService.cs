/*
 * Checks messaging validity and fetches a messaging token, both asynchronously.
 */
namespace veldeRen.Application.Contracts;

public interface ICloudMessagingService
{
    Task CheckIfValidAsync();
    Task<string> GetTokenAsync();
}
