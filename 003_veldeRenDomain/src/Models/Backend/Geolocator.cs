/*
 * Geolocator device described by its number and its OBE type string.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.Backend;

[ExcludeFromCodeCoverage]
public class Geolocator
{
    public string Number { get; set; }

    public string ObeType { get; set; }
}
