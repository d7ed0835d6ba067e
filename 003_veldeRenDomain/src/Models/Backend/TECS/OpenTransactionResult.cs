using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.Backend.TECS;

/// <summary>
/// Result of opening a transaction: a status, an address, and the header, content and text of a
/// validation error.
/// </summary>
[ExcludeFromCodeCoverage]
public class OpenTransactionResult
{
    public string Status { get; set; }

    public string Address { get; set; }

    public string ValidationErrorHeader { get; set; }

    public string ValidationErrorContent { get; set; }

    /// <summary>
    /// Validation error fields are plain strings; this type does not say which ones are filled.
    /// </summary>
    public string ValidationError { get; set; }
}
