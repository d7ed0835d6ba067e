/*
 * Configure must run first: it picks the device key pair, keeps it in the settings, and configures
 * the backend client with the base URL and any stored application id, which sets the starting
 * BackendInitializationStatus. SetInitialConnectionAsync then moves that status forward through
 * registering, authenticating, sending the Firebase id and fetching the status, and each step
 * advances it only when it succeeds. The status fetch serializes its result into the settings,
 * then may reset the status job, update the recent vehicle, let the notifications service fetch
 * and confirm messages through this class, and raise StatusChanged.
 */
using System.Security.Cryptography;
using System.Text;
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Helpers;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.Contracts.Notifications;
using veldeRen.Application.Contracts.Providers;
using veldeRen.Domain.Enums;
using veldeRen.Domain.Models.Backend.Accounts;
using veldeRen.Domain.Models.Backend.ActivateVehicle;
using veldeRen.Domain.Models.Backend.Authenticate;
using veldeRen.Domain.Models.Backend.Firebase;
using veldeRen.Domain.Models.Backend.Messages;
using veldeRen.Domain.Models.Backend.Register;
using veldeRen.Domain.Models.Backend.SENT;
using veldeRen.Domain.Models.Backend.Status;
using veldeRen.Domain.Models.Backend.TECS;
using veldeRen.Domain.Models.Backend.Transit;
using veldeRen.Domain.Models.Rsa;
using veldeRen.Infrastructure.EventHandlers;

namespace veldeRen.Infrastructure.Helpers;

/// <summary>
/// Joins the backend client with the app's state: configures it from the app settings and the
/// device keys, registers and authenticates the device, and stores what the backend answers.
/// </summary>
public class BackendCommunicationHelper : IBackendCommunicationHelper
{
    /// <summary>
    /// App settings keys: the backend's base URL and the backend's public key (PEM) the Firebase
    /// id is encrypted with at registration.
    /// </summary>
    public const string BackendUrlKey = "BACKEND_URL";
    public const string BackendPublicKeyKey = "BACKEND_PUBLIC_KEY";

    private readonly IBackendService _backendService;
    private readonly ISettings _settings;
    private readonly IAppSettingsService _appSettingsService;
    private readonly IRsaService _rsaService;
    private readonly ICloudMessagingService _cloudMessagingService;
    private readonly IDeviceIdService _deviceIdService;
    private readonly ISerializationProvider _serializationProvider;
    private readonly IRecentVehicleProvider _recentVehicleProvider;
    private readonly IBusinessNumberRegisteredEventHandler _businessNumberRegisteredEventHandler;
    private readonly IIocContainerProvider _iocContainerProvider;
    /// <summary>
    /// Device key pair; null until Configure runs, then read by RegisterAsync for the public key it
    /// sends.
    /// </summary>
    private RsaKeyPair _apiKeys;

    public BackendCommunicationHelper(
        IBackendService backendService,
        ISettings settings,
        IAppSettingsService appSettingsService,
        IRsaService rsaService,
        ICloudMessagingService cloudMessagingService,
        IDeviceIdService deviceIdService,
        ISerializationProvider serializationProvider,
        IRecentVehicleProvider recentVehicleProvider,
        IBusinessNumberRegisteredEventHandler businessNumberRegisteredEventHandler,
        IIocContainerProvider iocContainerProvider)
    {
        _backendService = backendService;
        _settings = settings;
        _appSettingsService = appSettingsService;
        _rsaService = rsaService;
        _cloudMessagingService = cloudMessagingService;
        _deviceIdService = deviceIdService;
        _serializationProvider = serializationProvider;
        _recentVehicleProvider = recentVehicleProvider;
        _businessNumberRegisteredEventHandler = businessNumberRegisteredEventHandler;
        _iocContainerProvider = iocContainerProvider;
    }

    /// <summary>
    /// Changed only by Configure and the connection steps; SetInitialConnectionAsync reads it
    /// between steps to decide what runs next.
    /// </summary>
    public BackendInitializationStatus BackendInitializationStatus { get; private set; }

    /// <summary>
    /// A settable delegate property, not an event: assigning it with = replaces every handler added
    /// before, while += adds one.
    /// </summary>
    public EventHandler<StatusResult> StatusChanged { get; set; }

    /// <summary>
    /// Keys: migrated from the old API_KEYS value when migrating, else the stored pair, else a new
    /// pair that is stored. A stored application id means the device is already registered.
    /// </summary>
    public void Configure(bool migration = false, string dateTimeFormat = "yyyy-MM-ddTHH:mm:ss.ffffffzzz", int dateTimeLastDigitIndex = 25)
    {
        // With migration set but an empty ApiKeys value, this falls through to the stored pair or
        // to a new one, so the method still ends with a key pair.
        if (migration && !string.IsNullOrEmpty(_settings.ApiKeys))
        {
            StoreApiKeys(_rsaService.MigrateRsaKeyPair(_settings.ApiKeys));
        }
        else if (!string.IsNullOrEmpty(_settings.ApiPublicKey) && !string.IsNullOrEmpty(_settings.ApiPrivateKey))
        {
            // The keys are already in the settings, so they are not written back; only the Base64
            // form of the PEM text is rebuilt, e.g. a public key text "AB" becomes "QUI=".
            _apiKeys = new RsaKeyPair
            {
                PublicKey = _settings.ApiPublicKey,
                PrivateKey = _settings.ApiPrivateKey,
                PublicKeyBase64Encoded = Convert.ToBase64String(Encoding.UTF8.GetBytes(_settings.ApiPublicKey))
            };
        }
        else
        {
            // StoreApiKeys writes the new pair to the settings, so the next Configure takes the
            // stored-pair branch instead of creating another pair.
            StoreApiKeys(_rsaService.GetRsaKeyPair());
        }

        // An empty business number counts as none, so the backend client gets null rather than an
        // empty application id.
        var applicationId = string.IsNullOrEmpty(_settings.BusinessNumber) ? null : _settings.BusinessNumber;
        // Both date arguments pass through unchanged; in the default format, index 25 is the sixth
        // fractional-second digit, the last character before the offset. new Uri throws
        // UriFormatException when the configured URL cannot be parsed.
        _backendService.Configure(new Uri(_appSettingsService.GetConfigValue(BackendUrlKey)), _apiKeys, applicationId, dateTimeFormat, dateTimeLastDigitIndex);

        // This overwrites any later status, so calling Configure again sends the connection back
        // to registering or authenticating.
        BackendInitializationStatus = applicationId is null ? BackendInitializationStatus.Unregistered : BackendInitializationStatus.Registered;
    }

    /// <summary>
    /// Runs the remaining steps in order (register, authenticate, Firebase id, status); a step
    /// runs only when the one before it succeeded.
    /// </summary>
    public async Task SetInitialConnectionAsync(CancellationToken cancellationToken)
    {
        // No step's exception is caught here; it ends the chain and reaches the caller. Example:
        // when SetFirebaseIdAsync returns false the status stays Authenticated, so no status is
        // fetched.
        if (BackendInitializationStatus == BackendInitializationStatus.Unregistered)
            await RegisterAsync(cancellationToken);

        if (BackendInitializationStatus == BackendInitializationStatus.Registered)
            await AuthenticateAsync(cancellationToken);

        if (BackendInitializationStatus == BackendInitializationStatus.Authenticated)
            await SetFirebaseIdInBackendAsync(cancellationToken);

        if (BackendInitializationStatus == BackendInitializationStatus.FirebaseIdSet)
            await SetStatusAsync(cancellationToken);
    }

    public async Task RegisterAsync(CancellationToken cancellationToken)
    {
        // Configure must run first, since _apiKeys is set only there. A failing call throws before
        // any setting or status changes.
        var registerResult = await _backendService.RegisterAsync(new RegisterParameters
        {
            DeviceId = _deviceIdService.GetDeviceId(),
            PublicKey = _apiKeys.PublicKey,
            EncryptedFirebaseUserId = await GetEncryptedFirebaseIdAsync()
        }, cancellationToken);

        // The id is stored before the status changes and the handler runs, so handlers and
        // AuthenticateAsync can read it from the settings.
        _settings.BusinessNumber = registerResult.ApplicationId;
        BackendInitializationStatus = BackendInitializationStatus.Registered;
        _businessNumberRegisteredEventHandler.Invoke(registerResult.ApplicationId);
    }

    public async Task AuthenticateAsync(CancellationToken cancellationToken)
    {
        // Sends the business number from the settings, which RegisterAsync has just written on a
        // first run; DateTimeOffset.Now is local time with its offset.
        await _backendService.AuthenticateAsync(new AuthenticateParameters
        {
            ApplicationId = _settings.BusinessNumber,
            Date = DateTimeOffset.Now
        }, cancellationToken);

        // Treats higher enum values as later steps: it raises the status to Authenticated but
        // never lowers it, so a device whose status is already past that point keeps it.
        if (BackendInitializationStatus < BackendInitializationStatus.Authenticated)
            BackendInitializationStatus = BackendInitializationStatus.Authenticated;
    }

    public async Task SetFirebaseIdInBackendAsync(CancellationToken cancellationToken)
    {
        var firebaseIdSet = await _backendService.SetFirebaseIdAsync(new SetFirebaseIdParameters
        {
            FirebaseId = await _cloudMessagingService.GetTokenAsync()
        }, cancellationToken);

        // A false answer leaves the status unchanged, which stops SetInitialConnectionAsync before
        // the status fetch; like AuthenticateAsync, this only raises the status.
        if (firebaseIdSet && BackendInitializationStatus < BackendInitializationStatus.FirebaseIdSet)
            BackendInitializationStatus = BackendInitializationStatus.FirebaseIdSet;
    }

    /// <summary>
    /// Fetches the status and stores it as JSON in the STATUS setting; then, as asked, resets the
    /// status job, updates the recent vehicle, shows the messages it names and tells subscribers.
    /// With ignoreErrors a failed fetch returns null.
    /// </summary>
    public async Task<StatusResult> SetStatusAsync(CancellationToken cancellationToken, bool resetStatusJob = true, bool setRecentVehicle = true, bool ignoreErrors = false, bool updateAccounts = false)
    {
        StatusResult statusResult;
        try
        {
            // The when filter catches only if ignoreErrors is true; otherwise the exception
            // propagates unchanged. With ignoreErrors, a cancellation also turns into a null
            // result.
            statusResult = await _backendService.GetStatusAsync(updateAccounts, cancellationToken);
        }
        catch (Exception) when (ignoreErrors)
        {
            return null;
        }

        _settings.Status = _serializationProvider.Serialize(statusResult);
        BackendInitializationStatus = BackendInitializationStatus.StatusSet;

        if (resetStatusJob)
            await _iocContainerProvider.Resolve<IJobsService>().ResetJobAsync(JobTypes.StatusRefresh);

        if (setRecentVehicle)
            await _recentVehicleProvider.SetRecentVehicleAsync(statusResult);

        // The null-conditional skips messages when the result is null; the notifications service
        // gets this class's fetch and confirm methods as callbacks and reaches the backend through
        // them.
        if (statusResult?.MessageIds is { Count: > 0 })
            await _iocContainerProvider.Resolve<INotificationsService>().HandleStatusMessagesAsync(GetMessagesAsync, ConfirmMessageAsync);

        // Raised last, after the settings and the recent vehicle are updated, so subscribers can
        // read the new status from the settings.
        StatusChanged?.Invoke(this, statusResult);

        return statusResult;
    }

    public Task<BillingAccountsResult> GetBillingAccounts(CancellationToken cancellationToken) => _backendService.GetAccountsAsync(cancellationToken);

    public async Task<IList<ApplicationMessage>> GetMessagesAsync(IList<string> messagesIds, CancellationToken cancellationToken)
        => await _backendService.GetMessagesAsync(messagesIds, cancellationToken);

    /// <summary>
    /// Wraps the single id in a one-element list for the batch confirm call.
    /// </summary>
    public Task ConfirmMessageAsync(string messageId, CancellationToken cancellationToken)
        => _backendService.ConfirmMessagesAsync(new ConfirmMessagesParameters { MessageIds = new List<string> { messageId } }, cancellationToken);

    /// <summary>
    /// A null group sends null; otherwise the enum member's name is sent as the group text.
    /// </summary>
    public Task<SentResult> GetSentAsync(SentGroupType? sentGroupType = null, CancellationToken cancellationToken = default)
        => _backendService.GetSentListAsync(sentGroupType?.ToString(), cancellationToken);

    public Task<GetZslPositionResult> GetZslPositionAsync(string businessId, string sentNumber, string truckNumber, CancellationToken cancellationToken)
        => _backendService.GetZslLastPositionsAsync(businessId, sentNumber, truckNumber, cancellationToken);

    public Task<GetLastPositionResult> GetLastPositionsAsync(string businessId, string sentNumber, string truckNumber, CancellationToken cancellationToken)
        => _backendService.GetLastPositionsAsync(businessId, sentNumber, truckNumber, cancellationToken);

    /// <summary>
    /// The fix time is in microseconds since the Unix epoch, like the ride events.
    /// </summary>
    public Task<ActivateVehicleResult> ActivateVehicleAsync(int vehicleId, long billingAccountId, bool weightCategoryIncreased, int timeoutMilliseconds, string trackingZslBusinessId = null, bool start = true, CancellationToken cancellationToken = default)
        => _backendService.ActivateVehicle(new ActivateVehicleParameters
        {
            FixTimeEpoch = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() * 1000,
            Start = start,
            VehicleId = vehicleId,
            TollCategoryIncreaseFlag = weightCategoryIncreased,
            BillingAccountId = billingAccountId,
            TrackingZslBusinessId = trackingZslBusinessId
        }, timeoutMilliseconds, cancellationToken);

    public Task<OpenTransactionResult> OpenTransactionAsync(OpenTransactionParameters parameters, CancellationToken cancellationToken)
        => _backendService.OpenTransactionAsync(parameters, cancellationToken);

    public Task<TransactionResult> CloseTransactionAsync(CloseTransactionParameters parameters, CancellationToken cancellationToken)
        => _backendService.CloseTransactionAsync(parameters, cancellationToken);

    /// <summary>
    /// A fresh status, stored like SetStatusAsync's, without resetting the status job or touching
    /// the recent vehicle.
    /// </summary>
    public Task<StatusResult> GetRefreshedStatusAsync(CancellationToken cancellationToken)
        => SetStatusAsync(cancellationToken, resetStatusJob: false, setRecentVehicle: false);

    /// <summary>
    /// Keeps the field and the settings in step. PublicKeyBase64Encoded is not stored; Configure
    /// rebuilds it from the PEM text when it reads a stored pair.
    /// </summary>
    private void StoreApiKeys(RsaKeyPair apiKeys)
    {
        _apiKeys = apiKeys;
        _settings.ApiPublicKey = apiKeys.PublicKey;
        _settings.ApiPrivateKey = apiKeys.PrivateKey;
    }

    /// <summary>
    /// The Firebase id encrypted with the backend's public key (RSA, PKCS#1 padding), Base64.
    /// </summary>
    private async Task<string> GetEncryptedFirebaseIdAsync()
    {
        // The RSA object is disposed when the method returns; ImportFromPem throws
        // ArgumentException if the configured text holds no PEM key.
        using var backendKey = RSA.Create();
        backendKey.ImportFromPem(_appSettingsService.GetConfigValue(BackendPublicKeyKey));

        var firebaseId = await _cloudMessagingService.GetTokenAsync();

        // PKCS#1 v1.5 padding limits the plaintext to the key size in bytes minus 11: a 2048-bit
        // key takes at most 256 - 11 = 245 bytes of UTF-8 token, and Encrypt throws
        // CryptographicException on more.
        return Convert.ToBase64String(backendKey.Encrypt(Encoding.UTF8.GetBytes(firebaseId), RSAEncryptionPadding.Pkcs1));
    }
}
