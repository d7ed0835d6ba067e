/*
 * Declares an event store client. Configure takes a base URL, a token and an optional path. A
 * batch string is then sent, and the call returns an EventStoreSaveStatus.
 */
using System.Threading.Tasks;
using veldeRen.Domain.Enums;

namespace veldeRen.Application.Contracts.Infrastructure;

public interface IEventStoreService
{
    void Configure(string eventStoreBaseUrl, string token, string eventStoreConcretePath = null);

    Task<EventStoreSaveStatus> SendBatchAsync(string batchData);
}
