/*
 * Client for a backend HTTP API. Each data call checks configuration and builds a request carrying
 * timestamp, app-version and language headers. It then hands the request, with a cached
 * authenticated RestClient, to IRestClientService, passing ReauthenticateClientAsync as a
 * callback. Configure must run first to set the base URL, RSA key pair and date format.
 * RegisterAsync then fills ApplicationId, which every call after it checks for. Authentication
 * signs applicationId and date claims with the private key through ITokenService. The returned
 * access token becomes a JWT authenticator on the cached client, which GetClientAsync creates
 * lazily and Dispose releases.
 */
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.Contracts.Providers;
using veldeRen.Domain.Models.Backend.ActivateVehicle;
using veldeRen.Domain.Models.Backend.Accounts;
using veldeRen.Domain.Models.Backend.Authenticate;
using veldeRen.Domain.Models.Backend.Firebase;
using veldeRen.Domain.Models.Backend.Logs;
using veldeRen.Domain.Models.Backend.Messages;
using veldeRen.Domain.Models.Backend.Register;
using veldeRen.Domain.Models.Backend.SENT;
using veldeRen.Domain.Models.Backend.Status;
using veldeRen.Domain.Models.Backend.TECS;
using veldeRen.Domain.Models.Backend.Transit;
using veldeRen.Domain.Models.Rsa;
using RestSharp;
using RestSharp.Authenticators;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;

namespace veldeRen.Infrastructure.Services;

public class BackendService : IBackendService
{
    private readonly ITokenService _tokenService;
    private readonly ISettings _settings;
    private readonly IVersioningProvider _versioningProvider;
    private readonly IRestClientService _restClientService;
    /// <summary>
    /// Null until Configure. Its private key signs the authentication token, and CheckApiKeys
    /// rejects calls while it is missing.
    /// </summary>
    private RsaKeyPair? _apiKeys;
    private Uri? _baseUrl;
    private const string RequestBodyParameterType = "application/json";
    /// <summary>
    /// Format and digit index that ParseDateTimeOffsetToIso8601 uses when building the signed date
    /// claim. Both are set only by Configure.
    /// </summary>
    private string? _dateFormat;
    private int _timeLastDigitIndex;
    private const string TimestampHeaderName = "X-client-timestamp";
    private const string ApplicationVersionHeaderName = "x-application-version";
    private const string LanguageHeaderName = "X-Device-Language";
    /// <summary>
    /// Cached client carrying the JWT authenticator. ReauthenticateClientAsync replaces it each
    /// time it runs.
    /// </summary>
    private RestClient? _restClient;
    private bool _disposed;

    public BackendService(ITokenService tokenService, ISettings settings,
        IVersioningProvider versioningProvider, IRestClientService restClientService)
    {
        _tokenService = tokenService;
        _settings = settings;
        _versioningProvider = versioningProvider;
        _restClientService = restClientService;
        _apiKeys = null;
        _baseUrl = null;
        _dateFormat = null;
    }

    public string? ApplicationId { get; private set; }

    /// <summary>
    /// Only stores values; nothing is validated here. With the defaults, index 25 lands on the
    /// sixth fractional-second digit of the formatted date.
    /// </summary>
    public void Configure(Uri baseUrl, RsaKeyPair apiKeys, string applicationId = null,
        string dateFormat = "yyyy-MM-ddTHH:mm:ss.ffffffzzz",
        int timeLastDigitIndex = 25)
    {
        _baseUrl = baseUrl;
        _apiKeys = apiKeys;
        ApplicationId = applicationId;
        _dateFormat = dateFormat;
        _timeLastDigitIndex = timeLastDigitIndex;
    }

    public async Task<AuthenticateResult> AuthenticateAsync(AuthenticateParameters parameters, CancellationToken cancellationToken)
    {
        ArgumentNullException.ThrowIfNull(parameters, nameof(parameters));
        // A fresh unauthenticated client is used here instead of the cached one, because this call
        // is what obtains the JWT. The using disposes it when the method returns.
        using var client = new RestClient(_baseUrl!, useClientFactory: false);
        var request = GetRestRequest("api/authenticate");
        var claims = new List<Claim>
        {
            new("applicationId", parameters.ApplicationId),
            new("date", ParseDateTimeOffsetToIso8601(parameters.Date))
        };
        // Signs the application id and the formatted date with the configured private key.
        var token = _tokenService.CreateToken(claims, _apiKeys!.PrivateKey);
        // The signature header is added only when a token was produced. The JSON body repeats the
        // same id and date.
        if (token != null) request.AddHeader("x-jws-signature", token);
        request.AddParameter(RequestBodyParameterType, new AuthenticateParameters
        {
            ApplicationId = parameters.ApplicationId,
            Date = parameters.Date
        }, ParameterType.RequestBody, true);

        return await _restClientService.GetResponseDataForRequest<AuthenticateResult>(client,
            request,
            Method.Post,
            cancellationToken);
    }

    public async Task<RegisterResult> RegisterAsync(RegisterParameters parameters, CancellationToken cancellationToken)
    {
        // Checks only URL and keys, since ApplicationId does not exist until this call returns it.
        CheckApiKeys();
        using var client = new RestClient(_baseUrl!, useClientFactory: false);
        var request = GetRestRequest("api/register");
        request.AddParameter(RequestBodyParameterType, parameters, ParameterType.RequestBody, true);
        var registerResult = await _restClientService.GetResponseDataForRequest<RegisterResult>(
            client,
            request,
            Method.Post,
            cancellationToken,
            ReauthenticateClientAsync);
        // Stored so later calls pass CheckApplicationId. It overwrites any id given to Configure.
        ApplicationId = registerResult.ApplicationId;
        return registerResult;
    }

    public async Task<SentResult> GetSentListAsync(string? groupBy, CancellationToken cancellationToken)
    {
        // A null or empty groupBy falls back to grouping by licence plate number.
        if (string.IsNullOrEmpty(groupBy)) groupBy = "VehicleLicensePlateNumber";
        CheckApplicationId();
        var request = GetRestRequest("api/sent");
        request.AddQueryParameter("groupBy", groupBy);
        return await _restClientService.GetResponseDataForRequest<SentResult>(await GetClientAsync(),
            request,
            Method.Get,
            cancellationToken,
            ReauthenticateClientAsync);
    }

    public async Task<StatusResult> GetStatusAsync(bool updateAccounts, CancellationToken cancellationToken)
    {
        CheckApplicationId();
        var request = GetRestRequest("api/status");
        request.AddQueryParameter("updateAccounts", updateAccounts);
        return await _restClientService.GetResponseDataForRequest<StatusResult>(await GetClientAsync(),
            request,
            Method.Get,
            cancellationToken,
            ReauthenticateClientAsync);
    }

    public async Task<BillingAccountsResult> GetAccountsAsync(CancellationToken cancellationToken)
    {
        CheckApplicationId();
        var request = GetRestRequest("api/accounts");
        return await _restClientService.GetResponseDataForRequest<BillingAccountsResult>(await GetClientAsync(),
            request,
            Method.Get,
            cancellationToken,
            ReauthenticateClientAsync);
    }

    public async Task<OpenTransactionResult> OpenTransactionAsync(OpenTransactionParameters parameters,
        CancellationToken cancellationToken)
    {
        CheckApplicationId();
        var request = GetRestRequest("api/tecs/open-transaction");
        request.AddParameter(RequestBodyParameterType, parameters, ParameterType.RequestBody, true);
        return await _restClientService.GetResponseDataForRequest<OpenTransactionResult>(await GetClientAsync(),
            request,
            Method.Post,
            cancellationToken,
            ReauthenticateClientAsync);
    }

    public async Task<TransactionResult> CloseTransactionAsync(CloseTransactionParameters parameters,
        CancellationToken cancellationToken)
    {
        CheckApplicationId();
        var request = GetRestRequest("api/tecs/close-transaction");
        request.AddParameter(RequestBodyParameterType, parameters, ParameterType.RequestBody, true);
        return await _restClientService.GetResponseDataForRequest<TransactionResult>(await GetClientAsync(),
            request,
            Method.Post,
            cancellationToken,
            ReauthenticateClientAsync);
    }

    public async Task<GetLastPositionResult> GetLastPositionsAsync(string businessId, string sentNumber, string truckNumber,
        CancellationToken cancellationToken)
    {
        CheckApplicationId();
        var request = GetRestRequest("api/transit/last-positions");
        request.AddQueryParameter("BusinessId", businessId);
        request.AddQueryParameter("SentNumber", sentNumber);
        request.AddQueryParameter("TruckNumber", truckNumber);
        return await _restClientService.GetResponseDataForRequest<GetLastPositionResult>(await GetClientAsync(),
            request,
            Method.Get,
            cancellationToken,
            ReauthenticateClientAsync);
    }

    public async Task<GetZslPositionResult> GetZslLastPositionsAsync(string businessId, string sentNumber, string truckNumber,
        CancellationToken cancellationToken)
    {
        CheckApplicationId();
        var request = GetRestRequest("api/transit/zsl-last-positions");
        request.AddQueryParameter("BusinessId", businessId);
        request.AddQueryParameter("SentNumber", sentNumber);
        request.AddQueryParameter("TruckNumber", truckNumber);
        return await _restClientService.GetResponseDataForRequest<GetZslPositionResult>(await GetClientAsync(),
            request,
            Method.Get,
            cancellationToken,
            ReauthenticateClientAsync);
    }

    public async Task<List<ApplicationMessage>> GetMessagesAsync(IList<string>? messageIds, CancellationToken cancellationToken)
    {
        CheckApplicationId();
        var request = GetRestRequest("api/messages");
        // Each id is added as a separate repeated messageIds query parameter. A null or empty list
        // sends no filter at all.
        if (messageIds != null && messageIds.Count > 0)
        {
            foreach (var messageId in messageIds)
            {
                request.AddQueryParameter("messageIds", messageId);
            }
        }

        return await _restClientService.GetResponseDataForRequest<List<ApplicationMessage>>(
            await GetClientAsync(),
            request,
            Method.Get,
            cancellationToken,
            ReauthenticateClientAsync);
    }

    public async Task<bool> ConfirmMessagesAsync(ConfirmMessagesParameters parameters, CancellationToken cancellationToken)
    {
        CheckApplicationId();
        var request = GetRestRequest("api/messages/confirm");
        request.AddParameter(RequestBodyParameterType, parameters, ParameterType.RequestBody, true);

        return await _restClientService.ExecuteRequestAsync(
            await GetClientAsync(),
            request,
            Method.Post,
            cancellationToken,
            ReauthenticateClientAsync);
    }

    public async Task<bool> LogAsync(MobileApplicationEvent mobileApplicationEvent, CancellationToken cancellationToken)
    {
        CheckApplicationId();
        var request = GetRestRequest("api/mobile-application/log");
        request.AddParameter(RequestBodyParameterType, mobileApplicationEvent, ParameterType.RequestBody, true);

        return await _restClientService.ExecuteRequestAsync(
            await GetClientAsync(),
            request,
            Method.Post,
            cancellationToken,
            ReauthenticateClientAsync);
    }

    public async Task<bool> SetFirebaseIdAsync(SetFirebaseIdParameters parameters, CancellationToken cancellationToken)
    {
        CheckApplicationId();
        var request = GetRestRequest("api/application/set-firebaseId");
        request.AddParameter(RequestBodyParameterType, parameters, ParameterType.RequestBody, true);

        return await _restClientService.ExecuteRequestAsync(
            await GetClientAsync(),
            request,
            Method.Post,
            cancellationToken,
            ReauthenticateClientAsync);
    }

    public async Task<ActivateVehicleResult?> ActivateVehicle(ActivateVehicleParameters parameters,
        int timeoutMilliseconds,
        CancellationToken cancellationToken)
    {
        CheckApplicationId();
        var request = GetRestRequest("api/activate-vehicle/activate");
        // This per-request timeout applies only to activation, overriding the client setting for
        // this request.
        request.Timeout = TimeSpan.FromMilliseconds(timeoutMilliseconds);
        request.AddParameter(RequestBodyParameterType, parameters, ParameterType.RequestBody, true);

        var response = await _restClientService.GetResponseForRequest<ActivateVehicleResult>(
            await GetClientAsync(),
            request,
            Method.Post,
            cancellationToken,
            ReauthenticateClientAsync);

        // Any non-Completed status, such as a timeout or transport error, returns a result with
        // Timeout set. A completed request returns response.Data, which can be null.
        return response.ResponseStatus == ResponseStatus.Completed
            ? response.Data
            : new ActivateVehicleResult { Timeout = true };
    }

    private async Task<RestClient> ReauthenticateClientAsync()
    {
        // Uses CancellationToken.None, so the caller's token cannot cancel reauthentication. The
        // current local time becomes the signed date.
        var authenticateResult = await AuthenticateAsync(
            new AuthenticateParameters
            {
                ApplicationId = ApplicationId!,
                Date = DateTimeOffset.Now
            }, CancellationToken.None);
        // The new client replaces the cached one, so later calls reuse this token until the next
        // reauthentication.
        _restClient = new RestClient(new RestClientOptions(_baseUrl)
        {
            Authenticator = new JwtAuthenticator(authenticateResult.AccessToken)
        });
        return _restClient;
    }

    private async Task<RestClient> GetClientAsync()
    {
        // Lazily authenticates on the first call that needs the cached client.
        if (_restClient is null)
        {
            return await ReauthenticateClientAsync();
        }
        return _restClient;
    }

    /// <summary>
    /// The checks run in order URL, keys, then ApplicationId. The first missing value raises
    /// ArgumentException.
    /// </summary>
    private void CheckApplicationId()
    {
        CheckApiKeys();
        if (string.IsNullOrEmpty(ApplicationId))
        {
            throw new ArgumentException("Application Id is not provided. Try register device first");
        }
    }

    private void CheckApiKeys()
    {
        CheckUrl();
        if (_apiKeys is null)
        {
            throw new ArgumentException("Provide Api Keys in Configure method before make this call");
        }
    }

    private void CheckUrl()
    {
        if (_baseUrl is null)
        {
            throw new ArgumentException("Base Url is empty. Provide url in Configure method before make this call");
        }
    }

    private RestRequest GetRestRequest(string resource)
    {
        var request = new RestRequest(resource);
        AddTimestampHeader(request);
        // The version header is read at each request build, not once at configuration.
        request.AddHeader(ApplicationVersionHeaderName, _versioningProvider.GetCurrentSystemVersionString());
        AddLanguageHeader(request);
        return request;
    }

    /// <summary>
    /// Milliseconds since the Unix epoch, taken when the request is built rather than when it is
    /// sent.
    /// </summary>
    private static void AddTimestampHeader(RestRequest request) => request.AddHeader(TimestampHeaderName, DateTimeOffset.Now.ToUnixTimeMilliseconds());

    private void AddLanguageHeader(RestRequest request)
    {
        if (!string.IsNullOrEmpty(_settings.SelectedLanguage))
        {
            // Only the first two characters are kept, so a setting of "en-US" sends "en". Values
            // of two characters or fewer are sent unchanged.
            request.AddHeader(LanguageHeaderName, _settings.SelectedLanguage.Length > 2
                ? _settings.SelectedLanguage[..2]
                : _settings.SelectedLanguage);
        }
    }

    private string ParseDateTimeOffsetToIso8601(DateTimeOffset? dateTimeOffset)
    {
        // A missing date yields an empty claim value instead of throwing.
        if (!dateTimeOffset.HasValue) return string.Empty;
        var date = dateTimeOffset.Value.ToString(_dateFormat!, CultureInfo.InvariantCulture);
        // Removes the character at the index only when it is '0'. With the default format and
        // index 25, a fraction of ".123450" becomes ".12345", while ".123456" stays as it is. The
        // length check stops a shorter custom format from indexing past the end.
        if (date.Length >= _timeLastDigitIndex + 1 && date[_timeLastDigitIndex] == '0') return date.Remove(_timeLastDigitIndex, 1);
        return date;
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
    /// <summary>
    /// Releases the cached client only when called from Dispose. The _disposed flag makes repeat
    /// calls do nothing.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (_disposed)
            return;

        if (disposing)
        {
            _restClient?.Dispose();
        }

        _disposed = true;
    }
}
