/*
 * Ride history delivery address with every field inherited from AddressBase.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.RideHistory;

[ExcludeFromCodeCoverage]
public class DeliveryAddress : AddressBase { }
