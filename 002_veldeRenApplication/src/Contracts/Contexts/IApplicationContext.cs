/*
 * Declares app-wide state: a first-home-navigation flag, whether any vehicle exists, and a current
 * vehicle that can be restored.
 */
using veldeRen.Domain.Models.Backend.Status;

namespace veldeRen.Application.Contracts.Contexts;

public interface IApplicationContext
{
    bool FirstNavigationToHome { get; set; }

    bool AnyVehiclesExists { get; }

    Vehicle CurrentVehicle { get; set; }

    void RestoreCurrentVehicle();
}
