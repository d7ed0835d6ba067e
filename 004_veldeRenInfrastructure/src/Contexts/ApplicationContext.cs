/*
 * Holds the app-wide current vehicle and whether any vehicle exists, and keeps both in step with
 * the recent-vehicle provider. The provider's change event updates both values and raises change
 * notifications, the setter writes back to the provider, and RestoreCurrentVehicle reloads from
 * it.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Application.Contracts.Contexts;
using veldeRen.Application.Contracts.Providers;
using veldeRen.Application.EventArgs;
using veldeRen.Domain.Models.Backend.Status;

namespace veldeRen.Infrastructure.Contexts;

public class ApplicationContext : ContextBase, IApplicationContext
{
    private readonly IRecentVehicleProvider _recentVehicleProvider;
    private Vehicle? _vehicle;

    public bool FirstNavigationToHome { get; set; } = true;

    public ApplicationContext([NotNull] IRecentVehicleProvider recentVehicleProvider)
    {
        _recentVehicleProvider = recentVehicleProvider;

        // The handler stays subscribed for the provider's lifetime, and a null vehicle from the
        // provider clears both values.
        _recentVehicleProvider.RecentVehicleChanged += (_, args) =>
        {
            AnyVehiclesExists = args.Vehicle is not null;
            _vehicle = args.Vehicle;
            OnPropertyChanged(nameof(AnyVehiclesExists));
            OnPropertyChanged(nameof(CurrentVehicle));
        };
    }

    public bool AnyVehiclesExists { get; private set; }

    public Vehicle? CurrentVehicle
    {
        get => _vehicle;
        set
        {
            // Prevents to set null from anywhere
            if (value is not null)
            {
                _recentVehicleProvider.SetRecentVehicle(value);
                _vehicle = value;
            }

            OnPropertyChanged(nameof(CurrentVehicle));
        }
    }

    public void RestoreCurrentVehicle()
    {
        var vehicle = _recentVehicleProvider.GetCurrentVehicle();

        if (vehicle is null)
        {
            return;
        }

        // The fields are set directly, so the provider is not written back and no change
        // notification is raised.
        AnyVehiclesExists = true;
        _vehicle = vehicle;
    }
}
