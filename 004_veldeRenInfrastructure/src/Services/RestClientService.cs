/*
 * Wraps RestSharp calls in one shared flow. It runs the request, and on 401, or on 403 without a
 * declined timestamp, asks the caller's callback for a fresh client and retries once; it then
 * enforces the server's minimum version header and marks the backend as reachable. The three
 * public methods differ only in how they report the outcome: a success flag, the response data or
 * an exception, or the whole response with only 403 thrown. Failure statuses become domain
 * exceptions in the private helpers, where a declined timestamp gives a date rejection rather than
 * a plain forbidden error.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.Contracts.Providers;
using veldeRen.Domain.Exceptions;

using RestSharp;

namespace veldeRen.Infrastructure.Services
{
  [ExcludeFromCodeCoverage]
  public class RestClientService : IRestClientService
  {
    private readonly IVersioningProvider _versioningProvider;
    private readonly IConnectionWithBackendState _connectionWithBackendState;

    public RestClientService(IVersioningProvider versioningProvider,
                             IConnectionWithBackendState connectionWithBackendState)
    {
      _versioningProvider = versioningProvider;
      _connectionWithBackendState = connectionWithBackendState;
    }

    /// <summary>
    /// Returns false instead of throwing for HTTP failures, but a too-low version still throws from
    /// CheckVersionHeader.
    /// </summary>
    public async Task<bool> ExecuteRequestAsync(RestClient client,
                                                RestRequest request,
                                                Method httpMethodType,
                                                CancellationToken cancellationToken,
                                                Func<Task<RestClient>> reauthenticateAction = null)
    {
      var response = await client.ExecuteAsync(request, httpMethodType, cancellationToken);

      // Without a callback no retry happens; with one, a second 401 or 403 is not retried again
      // and falls through as the result.
      if(ClientShouldBeReAuthenticated(response) && reauthenticateAction != null)
      {
        if(Debugger.IsAttached)
        {
          Console.WriteLine(
            $"Retrieved http status code: {response.StatusCode}. Reauthentication required.");
        }

        // The same request object is sent again on the client the callback returns, so the
        // callback must hand back a client holding the new credentials.
        var reauthenticatedClient = await reauthenticateAction();
        response = await reauthenticatedClient.ExecuteAsync(request, httpMethodType, cancellationToken);

        if(Debugger.IsAttached)
        {
          Console.WriteLine(
            $"Retrieved http status code: {response.StatusCode}. Reauthentication successful.");
        }
      }

      // The version is checked after any retry, so only the final response's header counts.
      CheckVersionHeader(response);

      if(response.IsSuccessful)
      {
        _connectionWithBackendState.ConfirmConnectionWasEstablished();
      }

      return response.IsSuccessful;
    }

    public async Task<T> GetResponseDataForRequest<T>(RestClient client,
                                                      RestRequest request,
                                                      Method httpMethodType,
                                                      CancellationToken cancellationToken,
                                                      Func<Task<RestClient>> reauthenticateAction = null)
    {
      var response = await client.ExecuteAsync<T>(request, httpMethodType, cancellationToken);

      if(ClientShouldBeReAuthenticated(response) && reauthenticateAction != null)
      {
        if(Debugger.IsAttached)
        {
          Console.WriteLine(
            $"Retrieved http status code: {response.StatusCode}. Reauthentication required.");
        }

        var reauthenticatedClient = await reauthenticateAction();
        response = await reauthenticatedClient.ExecuteAsync<T>(request, httpMethodType, cancellationToken);

        if(Debugger.IsAttached)
        {
          Console.WriteLine(
            $"Retrieved http status code: {response.StatusCode}. Reauthentication successful.");
        }
      }

      CheckVersionHeader(response);

			// Any non-success status becomes an exception here; only a successful response yields
			// Data.
			return ReturnCorrectResponseStatus(response);
    }

    public async Task<RestResponse<T>> GetResponseForRequest<T>(RestClient client,
                                                                RestRequest request,
                                                                Method httpMethodType,
                                                                CancellationToken cancellationToken,
                                                                Func<Task<RestClient>> reauthenticateAction = null)
    {
      var response = await client.ExecuteAsync<T>(request, httpMethodType, cancellationToken);

      if(ClientShouldBeReAuthenticated(response) && reauthenticateAction != null)
      {
        if(Debugger.IsAttached)
        {
          Console.WriteLine(
            $"Retrieved http status code: {response.StatusCode}. Reauthentication required.");
        }

        var reauthenticatedClient = await reauthenticateAction();
        response = await reauthenticatedClient.ExecuteAsync<T>(request, httpMethodType, cancellationToken);

        if(Debugger.IsAttached)
        {
          Console.WriteLine(
            $"Retrieved http status code: {response.StatusCode}. Reauthentication successful.");
        }
      }

			CheckVersionHeader(response);

      // Any status other than 403, including 404 or 500, is handed back and still confirms the
      // connection; only 403 throws, and its type depends on the timestamp header.
      if (response.IsSuccessful || response.StatusCode != HttpStatusCode.Forbidden)
      {
        _connectionWithBackendState.ConfirmConnectionWasEstablished();
        return response;
      }

      throw CreateOnForbiddenException(response);
    }

    private T ReturnCorrectResponseStatus<T>( RestResponse<T> response )
    {
      CheckVersionHeader(response);

      if(!response.IsSuccessful)
      {
        throw GetNonSuccessResponseException(response);
      }

      _connectionWithBackendState.ConfirmConnectionWasEstablished();
      return response.Data;
    }

    /// <summary>
    /// Example: 410 gives RequestGoneException, 403 goes through the timestamp check, and anything
    /// else, such as 500, gives RestClientException, each carrying RestSharp's error message.
    /// </summary>
    private static Exception GetNonSuccessResponseException(RestResponseBase response)
    {
      if (response.StatusCode == HttpStatusCode.Gone)
      {
        return new RequestGoneException(response.ErrorException.Message);
      }

      return response.StatusCode == HttpStatusCode.Forbidden
               ? CreateOnForbiddenException(response)
               : new RestClientException(response.ErrorException.Message);
    }

    private static Exception CreateOnForbiddenException( RestResponseBase response )
    {
      if(IsTimestampDeclined(response))
      {
        return new RequestRejectedDueToDateException(response.ErrorException.Message);
      }

      return new RequestForbiddenException(response.ErrorException.Message);
    }

    /// <summary>
    /// Matches the header name in exactly these two spellings and the value only as the exact text
    /// "False", so "false" or a missing header both count as not declined.
    /// </summary>
    private static bool IsTimestampDeclined( RestResponseBase response )
    {
      HeaderParameter responseHeader = response.Headers?.FirstOrDefault(x=>x.Name is "X-Timestamp-Accepted" or "x-timestamp-accepted");

      return responseHeader?.Value == "False";
    }

    /// <summary>
    /// Example: 403 with X-Timestamp-Accepted: False returns false here, so no retry is made and
    /// the caller gets RequestRejectedDueToDateException; 403 without that header is retried after
    /// reauthentication.
    /// </summary>
    private static bool ClientShouldBeReAuthenticated( RestResponseBase response )
    {
      return response.StatusCode == HttpStatusCode.Unauthorized ||
             ( response.StatusCode == HttpStatusCode.Forbidden && IsTimestampDeclined(response) == false);
    }

    private void CheckVersionHeader( RestResponseBase response )
    {
      // Matches any header whose name contains the text, ignoring case, and uses the first one
      // found; without such a header the check passes.
      HeaderParameter responseExpectedVersion = response.Headers?.FirstOrDefault(x => x.Name.Contains("X-Minimum-System-Version",
                                                                                     StringComparison.InvariantCultureIgnoreCase));
      if(responseExpectedVersion == null)
      {
        return;
      }

      // The comparison of the header value against the running version is left to the versioning
      // provider.
      bool currentVersionAllowed = _versioningProvider.VersionAllowed(responseExpectedVersion.Value);
      if(!currentVersionAllowed)
      {
        throw new TooLowVersionException("Version not supported by endpoint");
      }
    }
  }
}
