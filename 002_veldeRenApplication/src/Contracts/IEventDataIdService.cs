/*
 * Hands out the next numeric ids for tolled and for sent event data.
 */
namespace veldeRen.Application.Contracts;

public interface IEventDataIdService
{
    Task<long> GetNextTolledDataIdAsync();
    Task<long> GetNextSentDataIdAsync();
}
