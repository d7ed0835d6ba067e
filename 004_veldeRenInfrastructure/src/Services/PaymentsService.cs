/*
 * Turns payment requests into calls on the backend communication helper and maps each backend
 * reply into a start or finish result for the caller. Start opens a backend transaction and Finish
 * closes one. Each reply's Status text is parsed into ResponseStatus and selects one of the
 * private static builders. A missing reply, an empty status or an unparsable status becomes a
 * result with only ErrorCode set. Finish also rewrites the incoming information date from the
 * compact TECS form to ISO 8601 before forwarding it.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.Contracts.Helpers;
using veldeRen.Domain.Enums.Payments;
using veldeRen.Domain.Models.Backend.TECS;
using veldeRen.Domain.Models.Payments;

namespace veldeRen.Infrastructure.Services
{
    /// <summary>
    /// Holds no state besides the injected helper, so calls do not affect each other.
    /// </summary>
    [SuppressMessage("Naming", "CA1707:Identifiers should not contain underscores", Justification = "This is a TECS's constant")]
    public class PaymentsService : IPaymentsService
    {
        private readonly IBackendCommunicationHelper _backendCommunicationHelper;

        /// <summary>
        /// Fourteen digits, year down to seconds, with no separators or offset.
        /// </summary>
        private const string ConstTecsDateTimeFormat = "yyyyMMddHHmmss";

        public PaymentsService(IBackendCommunicationHelper backendCommunicationHelper) => _backendCommunicationHelper = backendCommunicationHelper;

        public async Task<StartPaymentResult> Start(StartPaymentParameters parameters)
        {
            ArgumentNullException.ThrowIfNull(parameters);

            // Amount is sent as text with exactly two decimals and a dot separator, whatever the
            // server culture, e.g. 12.5 becomes "12.50". No cancellation token is passed through.
            OpenTransactionResult openTransactionResult = await _backendCommunicationHelper.OpenTransactionAsync(new OpenTransactionParameters
            {
                BillingAccountId = parameters.BillingAccountId,
                Amount = parameters.Amount.ToString("0.00", CultureInfo.InvariantCulture),
                ReturnUrl = parameters.ReturnUrl,
                Date = parameters.Date,
            }, CancellationToken.None);

            // Enum.TryParse here is case-sensitive, so Status must match a ResponseStatus member
            // name exactly or it falls to the else branch.
            if (!string.IsNullOrEmpty(openTransactionResult?.Status) && Enum.TryParse(openTransactionResult.Status, out ResponseStatus status))
            {
                // Statuses without a start meaning, such as InProgress, reach the default arm and
                // only carry the raw status as ErrorCode.
                return status switch
                {
                    ResponseStatus.Success => StartSuccededResult(openTransactionResult),
                    ResponseStatus.Failed => StartFailedResult(openTransactionResult),
                    ResponseStatus.Cancelled => StartCancelledResult(openTransactionResult),
                    _ => new StartPaymentResult { ErrorCode = openTransactionResult.Status }
                };
            }
            else
            {
                // Covers a null reply, an empty status and an unparsable status; for a null reply
                // ErrorCode stays null.
                return new StartPaymentResult { ErrorCode = openTransactionResult?.Status };
            }
        }

        public async Task<FinishPaymentResult> Finish(FinishPaymentParameters parameters)
        {
            ArgumentNullException.ThrowIfNull(parameters);
            
            // A null or empty date is forwarded unchanged.
            if (!string.IsNullOrEmpty(parameters.InformationDate))
            {
                // Throws FormatException on any text that is not exactly this format, before the
                // backend is contacted.
                DateTime tecsDateTime = DateTime.ParseExact(parameters.InformationDate, ConstTecsDateTimeFormat, CultureInfo.InvariantCulture);
                // The parsed value has Kind Unspecified, so the round-trip format writes seven
                // fractional digits and no offset. This overwrites the caller's parameters object,
                // so a second Finish call with the same object would fail to parse.
                parameters.InformationDate = tecsDateTime.ToString("o", CultureInfo.InvariantCulture);
            }

            TransactionResult closeTransactionResult = await _backendCommunicationHelper.CloseTransactionAsync(new CloseTransactionParameters()
            {
                TxId = parameters.TxId,
                Sign = parameters.Sign,
                ResponseCode = parameters.ResponseCode,
                ResponseText = parameters.ResponseText,
                CardReferenceNumber = parameters.CardReferenceNumber,
                UserData = parameters.UserData,
                CardType = parameters.CardType,
                AuthorizationNumber = parameters.AuthorizationNumber,
                Stan = parameters.Stan,
                InformationDate = parameters.InformationDate,
                AcquirerName = parameters.AcquirerName,
                OperatorId = parameters.OperatorId
            }, CancellationToken.None);

            // Same parsing rule as Start, but InProgress gets its own result here.
            if (!string.IsNullOrEmpty(closeTransactionResult?.Status) && Enum.TryParse(closeTransactionResult.Status, out ResponseStatus status))
            {
                return status switch
                {
                    ResponseStatus.Success => CreatePaymentSucceedResult(closeTransactionResult),
                    ResponseStatus.Failed => FinishFailedResult(closeTransactionResult),
                    ResponseStatus.Cancelled => FinishCancelledResult(closeTransactionResult),
                    ResponseStatus.InProgress => CreatePaymentInProgressResult(closeTransactionResult),
                    _ => new FinishPaymentResult { ErrorCode = closeTransactionResult.Status, NotificationSent = closeTransactionResult.NotificationSent ?? false },
                };
            }
            else
            {
                // NotificationSent falls back to false when the reply or its flag is null.
                return new FinishPaymentResult { ErrorCode = closeTransactionResult?.Status, NotificationSent = closeTransactionResult?.NotificationSent ?? false };
            }
        }

        private static StartPaymentResult StartSuccededResult(OpenTransactionResult openTransactionResult) => new() { Success = true, Address = openTransactionResult.Address };

        /// <summary>
        /// Failure details come from the reply's validation fields, not from its status.
        /// </summary>
        private static StartPaymentResult StartFailedResult(OpenTransactionResult openTransactionResult) => new() 
        { 
            ErrorCode = openTransactionResult.ValidationError, 
            ErrorTitle = openTransactionResult.ValidationErrorHeader, 
            ErrorMessage = openTransactionResult.ValidationErrorContent 
        };
        
        /// <summary>
        /// The title is fixed text and ErrorMessage is left unset.
        /// </summary>
        private static StartPaymentResult StartCancelledResult(OpenTransactionResult openTransactionResult) => new() { ErrorCode = openTransactionResult.Status, ErrorTitle = "Operation canceled." };

        private static FinishPaymentResult CreatePaymentSucceedResult(TransactionResult transactionResult) => new() { Success = true, NotificationSent = transactionResult.NotificationSent ?? false };

        private static FinishPaymentResult CreatePaymentInProgressResult(TransactionResult transactionResult) => new() { InProgress = true, NotificationSent = transactionResult.NotificationSent ?? false };

        private static FinishPaymentResult FinishFailedResult(TransactionResult transactionResult) => new()
        { 
            ErrorCode = transactionResult.ValidationError, 
            ErrorTitle = transactionResult.ValidationErrorHeader, 
            ErrorMessage = transactionResult.ValidationErrorContent, 
            NotificationSent = transactionResult.NotificationSent ?? false
        };
        
        private static FinishPaymentResult FinishCancelledResult(TransactionResult transactionResult) => new FinishPaymentResult { ErrorCode = transactionResult.Status, NotificationSent = transactionResult.NotificationSent ?? false };
         
    }
}
