/*
 * Declares the app's gateway to the backend. It covers configuration, the initial connection,
 * registration and authentication, and Firebase id setup. It also covers status refresh, billing
 * accounts and messages, SENT and ZSL position queries, vehicle activation, and opening and
 * closing transactions. Status changes are published through a settable StatusChanged handler as
 * well as returned as StatusResult values. Configure's defaults are the same as those of
 * IBackendService.Configure.
 */
using System.Threading;
using System.Threading.Tasks;
using veldeRen.Domain.Enums;
using veldeRen.Domain.Models.Backend.Accounts;
using veldeRen.Domain.Models.Backend.ActivateVehicle;
using veldeRen.Domain.Models.Backend.Status;
using veldeRen.Domain.Models.Backend.TECS;
using System;
using System.Collections.Generic;
using veldeRen.Domain.Models.Backend.Transit;
using veldeRen.Domain.Models.Backend.Messages;
using veldeRen.Domain.Models.Backend.SENT;

namespace veldeRen.Application.Contracts.Helpers;

public interface IBackendCommunicationHelper
{
    BackendInitializationStatus BackendInitializationStatus { get; }

    /// <summary>
    /// This is a settable delegate property rather than an event, so assigning it replaces any
    /// earlier handler instead of adding to it.
    /// </summary>
    EventHandler<StatusResult> StatusChanged { get; set; }

    /// <summary>
    /// In the default format the six fractional-second digits sit at zero-based positions 20 to 25.
    /// The default dateTimeLastDigitIndex of 25 is therefore the last of them.
    /// </summary>
    void Configure(
        bool migration = false,
        string dateTimeFormat = "yyyy-MM-ddTHH:mm:ss.ffffffzzz",
        int dateTimeLastDigitIndex = 25);

    Task SetInitialConnectionAsync(CancellationToken cancellationToken);

    Task RegisterAsync(CancellationToken cancellationToken);

    Task AuthenticateAsync(CancellationToken cancellationToken);

    Task SetFirebaseIdInBackendAsync(CancellationToken cancellationToken);

    /// <summary>
    /// Only the token is required. resetStatusJob and setRecentVehicle default to true, and
    /// ignoreErrors and updateAccounts to false. The token comes first because C# optional
    /// parameters must follow required ones.
    /// </summary>
    Task<StatusResult> SetStatusAsync(
        CancellationToken cancellationToken,
        bool resetStatusJob = true,
        bool setRecentVehicle = true,
        bool ignoreErrors = false,
        bool updateAccounts = false);

    Task<BillingAccountsResult> GetBillingAccounts(CancellationToken cancellationToken);

    Task<IList<ApplicationMessage>> GetMessagesAsync(IList<string> messagesIds, CancellationToken cancellationToken);

    Task ConfirmMessageAsync(string messageId, CancellationToken cancellationToken);

    Task<SentResult> GetSentAsync(SentGroupType? sentGroupType = null, CancellationToken cancellationToken = default);

    /// <summary>
    /// Here the token is optional, while GetLastPositionsAsync below requires it.
    /// </summary>
    Task<GetZslPositionResult> GetZslPositionAsync(string businessId, string sentNumber, string truckNumber,
        CancellationToken cancellationToken = default);

    Task<GetLastPositionResult> GetLastPositionsAsync(string businessId, string sentNumber, string truckNumber,
        CancellationToken cancellationToken);

    /// <summary>
    /// Four arguments are required: vehicleId, billingAccountId, weightCategoryIncreased and
    /// timeoutMilliseconds. trackingZslBusinessId defaults to null, start defaults to true and the
    /// token is optional.
    /// </summary>
    Task<ActivateVehicleResult> ActivateVehicleAsync(
        int vehicleId,
        long billingAccountId,
        bool weightCategoryIncreased,
        int timeoutMilliseconds,
        string trackingZslBusinessId = null,
        bool start = true,
        CancellationToken cancellationToken = default);

    Task<OpenTransactionResult> OpenTransactionAsync(OpenTransactionParameters parameters, CancellationToken cancellationToken);

    Task<TransactionResult> CloseTransactionAsync(CloseTransactionParameters parameters, CancellationToken cancellationToken);

    Task<StatusResult> GetRefreshedStatusAsync(CancellationToken cancellationToken);
}
