/*
 * Loading address of a SENT item; adds nothing to AddressBase.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.OldVersion.RideCoordinatorConfiguration;

[ExcludeFromCodeCoverage]
public class LoadingAddress : AddressBase
{
}
