/*
 * Sends a string batch to an event store endpoint with RestSharp and turns the HTTP result into an
 * EventStoreSaveStatus. Configure has to run first. It creates the client and stores the token and
 * the optional resource path that GetEventRequest reads. Without it, SendBatchAsync or
 * GetEventRequest throws EventStoreNotConfiguredException. Dispose releases the client only on its
 * first call.
 */
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Domain.Enums;
using veldeRen.Domain.Exceptions;
using RestSharp;
using System;
using System.Net;
using System.Threading.Tasks;

namespace veldeRen.Infrastructure.Services;

public class AzureEventHubRestService : IEventStoreService
{
    #region Class properties & members
    private string? _token;
    private string? _eventStoreConcretePath;
    private RestClient? _restClient;
    private bool _disposed;
    #endregion

    #region Service methods
    public void Configure(string eventStoreBaseUrl, string token, string? eventStoreConcretePath = null)
    {
        _restClient = new RestClient(eventStoreBaseUrl);
        _token = token;
        _eventStoreConcretePath = eventStoreConcretePath;
    }

    public async Task<EventStoreSaveStatus> SendBatchAsync(string batchData)
    {
        if (_restClient is null)
        {
            throw new EventStoreNotConfiguredException("You must configure the event store before sending a batch.");
        }
        if (batchData is null)
        {
            // A null batch returns Success without any network call.
            return EventStoreSaveStatus.Success;
        }
        var request = GetEventRequest(batchData);

        var response = await _restClient.ExecuteAsync(request, Method.Post);
        // Only 201 Created counts as success, so a 200 OK maps to Failed. Of the error codes, only
        // 401 gets its own status.
        return response.StatusCode switch
        {
            HttpStatusCode.Created => EventStoreSaveStatus.Success,
            HttpStatusCode.Unauthorized => EventStoreSaveStatus.Unauthorized,
            _ => EventStoreSaveStatus.Failed
        };
    }

    private RestRequest GetEventRequest(string batchData)
    {
        if (_token is null)
        {
            throw new EventStoreNotConfiguredException("You must configure the event store before sending a batch.");
        }
        var request = new RestRequest(_eventStoreConcretePath);
        // The token goes into the header exactly as given. No scheme prefix is added here.
        request.AddHeader("Authorization", _token);
        request.AddBody(batchData);
        return request;
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
    protected virtual void Dispose(bool disposing)
    {
        if (_disposed)
            return;

        if (disposing)
        {
            // The client exists only after Configure, so the null-conditional covers disposal of a
            // service that was never configured.
            _restClient?.Dispose();
        }

        _disposed = true;
    }
    #endregion
}
