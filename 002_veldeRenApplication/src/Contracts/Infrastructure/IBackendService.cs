/*
 * Declares the raw backend API. It starts with configuration from a base URL and an RSA key pair.
 * It then covers authentication, registration, status, accounts, SENT lists, transactions,
 * positions, messages, logging, the Firebase id and vehicle activation. Every member except
 * Configure is async and takes a CancellationToken. Confirming messages, logging and setting the
 * Firebase id return only a bool.
 */
using System.Threading;
using System.Threading.Tasks;
using veldeRen.Domain.Models.Backend.Accounts;
using veldeRen.Domain.Models.Backend.ActivateVehicle;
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
using System;
using System.Collections.Generic;

namespace veldeRen.Application.Contracts.Infrastructure;

public interface IBackendService
{
    /// <summary>
    /// applicationId defaults to null. The date-format and last-digit-index defaults are the same
    /// as in IBackendCommunicationHelper.Configure, where 25 is the last of the six fractional
    /// digits at positions 20 to 25.
    /// </summary>
    void Configure(Uri baseUrl, RsaKeyPair apiKeys, string applicationId = null, string dateFormat = "yyyy-MM-ddTHH:mm:ss.ffffffzzz", int timeLastDigitIndex = 25);

    Task<AuthenticateResult> AuthenticateAsync(
        AuthenticateParameters parameters,
        CancellationToken cancellationToken);

    Task<RegisterResult> RegisterAsync(
        RegisterParameters parameters,
        CancellationToken cancellationToken);

    /// <summary>
    /// groupBy is a plain string here, while IBackendCommunicationHelper.GetSentAsync takes a
    /// nullable SentGroupType.
    /// </summary>
    Task<SentResult> GetSentListAsync(string groupBy, CancellationToken cancellationToken);

    /// <summary>
    /// updateAccounts is required here, unlike the optional flag in
    /// IBackendCommunicationHelper.SetStatusAsync.
    /// </summary>
    Task<StatusResult> GetStatusAsync(bool updateAccounts, CancellationToken cancellationToken);

    Task<BillingAccountsResult> GetAccountsAsync(CancellationToken cancellationToken);

    Task<OpenTransactionResult> OpenTransactionAsync(
        OpenTransactionParameters parameters,
        CancellationToken cancellationToken);

    Task<TransactionResult> CloseTransactionAsync(CloseTransactionParameters parameters, CancellationToken cancellationToken);

    Task<GetLastPositionResult> GetLastPositionsAsync(string businessId, string sentNumber, string truckNumber, CancellationToken cancellationToken);

    /// <summary>
    /// Takes the same parameters as GetLastPositionsAsync but returns GetZslPositionResult, the
    /// type IBackendCommunicationHelper.GetZslPositionAsync also returns.
    /// </summary>
    Task<GetZslPositionResult> GetZslLastPositionsAsync(string businessId, string sentNumber, string truckNumber, CancellationToken cancellationToken);

    /// <summary>
    /// Returns a concrete List, while the helper's GetMessagesAsync returns an IList.
    /// </summary>
    Task<List<ApplicationMessage>> GetMessagesAsync(IList<string> messageIds, CancellationToken cancellationToken);

    /// <summary>
    /// Takes a parameters object. The helper's ConfirmMessageAsync instead takes one message id and
    /// returns no bool.
    /// </summary>
    Task<bool> ConfirmMessagesAsync(ConfirmMessagesParameters parameters, CancellationToken cancellationToken);

    Task<bool> LogAsync(
        MobileApplicationEvent mobileApplicationEvent,
        CancellationToken cancellationToken);

    Task<bool> SetFirebaseIdAsync(SetFirebaseIdParameters parameters, CancellationToken cancellationToken);

    /// <summary>
    /// The timeout is passed as a separate int of milliseconds, outside ActivateVehicleParameters.
    /// </summary>
    Task<ActivateVehicleResult> ActivateVehicle(ActivateVehicleParameters parameters, int timeoutMilliseconds, CancellationToken cancellationToken);
}
