/*
 * Declares three ways to execute RestSharp requests: a bool for success, deserialized data, or the
 * full RestResponse. Each takes the client, the request, the HTTP method and a token. Each also
 * takes an optional reauthenticate callback that returns a RestClient.
 */
using System.Threading;
using System.Threading.Tasks;
using RestSharp;
using System;

namespace veldeRen.Application.Contracts.Infrastructure;

public interface IRestClientService
{
    Task<bool> ExecuteRequestAsync(RestClient client, RestRequest request, Method httpMethodType, CancellationToken cancellationToken, Func<Task<RestClient>> reauthenticateAction = null);

    Task<T> GetResponseDataForRequest<T>(RestClient client, RestRequest request, Method httpMethodType, CancellationToken cancellationToken, Func<Task<RestClient>> reauthenticateAction = null);

    Task<RestResponse<T>> GetResponseForRequest<T>(RestClient client, RestRequest request, Method httpMethodType, CancellationToken cancellationToken, Func<Task<RestClient>> reauthenticateAction = null);
}
