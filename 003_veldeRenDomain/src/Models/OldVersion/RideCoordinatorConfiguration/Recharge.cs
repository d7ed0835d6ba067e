/*
 * Recharge limits in the old configuration; the amounts, including each hint, are kept as strings.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.OldVersion.RideCoordinatorConfiguration;

[ExcludeFromCodeCoverage]
public class Recharge
{
    public string MinAmount { get; set; }

    public string MaxAmount { get; set; }

    public List<string> Hint { get; set; }
}
