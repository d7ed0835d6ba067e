/*
 * Contract reporting whether the device's airplane mode is currently on.
 */
namespace veldeRen.Application.Contracts.Providers;

public interface IAirplaneModeProvider
{
    bool IsAirplaneModeOn();
}
