/*
 * Device battery states numbered from 1, with Unknown set apart at 200.
 */
using System.ComponentModel.DataAnnotations;

namespace veldeRen.Domain.Enums;

public enum DeviceBatteryState
{
    Charging = 1,
    Discharging = 2,
    Full = 3,
    NotCharging = 4,
    NotPresent = 5,
    Unknown = 200
}
