/*
 * Trailer data that holds only its license plate number.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.Backend.SENT;

[ExcludeFromCodeCoverage]
public class SentTrailer
{
    public string LicensePlateNumber { get; set; }
}
