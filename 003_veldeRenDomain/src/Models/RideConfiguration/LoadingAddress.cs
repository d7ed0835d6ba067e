/*
 * Loading address whose fields and JSON keys are inherited from AddressBase.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.RideConfiguration;

[ExcludeFromCodeCoverage]
public class LoadingAddress : AddressBase
{
    
}
