/*
 * Toll part of the old configuration: the vehicle and a string trailer-and-category flag.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.OldVersion.RideCoordinatorConfiguration;

[ExcludeFromCodeCoverage]
public class TolledConfiguration
{
    public Vehicle Vehicle { get; set; }

    public string TrailerUsedAndCategoryWillBeIncreased { get; set; }
}
