/*
 * Closing data for a payment transaction: transaction id, signature, response code and text, and
 * card and acquirer details, mostly as strings.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.Backend.TECS;

[ExcludeFromCodeCoverage]
public class CloseTransactionParameters
{
    /// <summary>
    /// TxId is a long; it is the only numeric field besides ResponseCode.
    /// </summary>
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
}
