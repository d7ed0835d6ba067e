using System.Diagnostics.CodeAnalysis;
using veldeRen.Domain.Enums;

namespace veldeRen.Application.Models;

/// <summary>
/// The states of a running ride that the floating window shows.
/// </summary>
[ExcludeFromCodeCoverage]
public class RideStatusDto
{
    public BatteryState BatteryState { get; set; }

    public LocalizationCollectionState LocalizationCollectionState { get; set; }

    public LocalizationDataSendState LocalizationDataSendState { get; set; }
}
