/*
 * A billing account balance as the old app stored it, every field kept as a string.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.OldVersion.RideCoordinatorConfiguration;

[ExcludeFromCodeCoverage]
public class BalanceInfo
{
    public string Value { get; set; }

    public string IsInitialized { get; set; }

    public string Priority { get; set; }

    public string UpdateAtTimestamp { get; set; }
}
