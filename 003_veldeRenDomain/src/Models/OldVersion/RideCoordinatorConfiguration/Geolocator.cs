/*
 * A vehicle's geolocator: its number and ObeType, both kept as strings.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.OldVersion.RideCoordinatorConfiguration;

[ExcludeFromCodeCoverage]
public class Geolocator
{
    public string Number { get; set; }

    public string ObeType { get; set; }
}
