/*
 * Turns the key/value pairs of a payment completion response into a typed object. FromDictionary
 * copies each recognised key into its property. When a key is absent the property keeps its
 * default, so a missing txid gives TxId 0 and a missing text key gives null.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace veldeRen.Domain.Models.Payments;

[ExcludeFromCodeCoverage]
public class FinishPaymentParameters
{
    public long TxId { get; set; }

    public string Sign { get; set; }

    public long ResponseCode { get; set; }

    public string ResponseText { get; set; }

    public string CardReferenceNumber { get; set; }

    public string UserData { get; set; }

    public string CardType { get; set; }

    public string AuthorizationNumber { get; set; }

    public string Stan { get; set; }

    public string InformationDate { get; set; }

    public string AcquirerName { get; set; }

    public string OperatorId { get; set; }

    public static FinishPaymentParameters FromDictionary(IDictionary<string, string> dictionary)
    {
        var result = new FinishPaymentParameters();

        // The check runs before any lookup, so a null dictionary throws ArgumentNullException
        // rather than failing inside TryGetValue.
        ArgumentNullException.ThrowIfNull(dictionary, nameof(dictionary));

        if (dictionary.TryGetValue("txid", out var txId))
        {
            // Parses with the invariant culture, so "12345" gives 12345 and a null value gives 0.
            // Non-numeric text throws FormatException and out-of-range text throws
            // OverflowException, and both reach the caller.
            result.TxId = Convert.ToInt64(txId, CultureInfo.InvariantCulture);
        }

        if (dictionary.TryGetValue("sign", out var sign))
        {
            result.Sign = sign;
        }

        if (dictionary.TryGetValue("responsecode", out var responseCode))
        {
            result.ResponseCode = Convert.ToInt64(responseCode, CultureInfo.InvariantCulture);
        }

        if (dictionary.TryGetValue("responsetext", out var responseText))
        {
            result.ResponseText = responseText;
        }

        // Lookups follow the dictionary's own comparer; under the default ordinal comparer each
        // key must match exactly, e.g. lower-case "txid" next to "CardReferenceNumber" or
        // "User-Data".
        if (dictionary.TryGetValue("CardReferenceNumber", out var cardReferenceNumber))
        {
            result.CardReferenceNumber = cardReferenceNumber;
        }

        if (dictionary.TryGetValue("User-Data", out var userData))
        {
            result.UserData = userData;
        }

        if (dictionary.TryGetValue("CardType", out var cardType))
        {
            result.CardType = cardType;
        }

        if (dictionary.TryGetValue("Authorization-number", out var authorizationNumber))
        {
            result.AuthorizationNumber = authorizationNumber;
        }

        if (dictionary.TryGetValue("STAN", out var stan))
        {
            result.Stan = stan;
        }

        if (dictionary.TryGetValue("Date-Time-TX", out var informationDate))
        {
            result.InformationDate = informationDate;
        }

        if (dictionary.TryGetValue("AcquirerName", out var acquirerName))
        {
            result.AcquirerName = acquirerName;
        }

        if (dictionary.TryGetValue("Operator-ID", out var operatorId))
        {
            result.OperatorId = operatorId;
        }
        
        return result;
    }
}
