using veldeRen.Classes.Base;
using veldeRen.Components;
using veldeRen.Components.Base;
using veldeRen.ViewModels.Ride;
using Microsoft.Maui.Controls;

namespace veldeRen.Views.Ride;

[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
public partial class RideConfiguration : VeldeRenPage
{
	public RideConfiguration()
	{
		InitializeComponent();
	}

	private static DataTemplate CreateVehicleTemplate()
	{
		// Each use of the template builds a fresh VehicleComponent.
		return new DataTemplate(() =>
		{
			var vehicleComponent = new VehicleComponent();
			// Paths are resolved against the BindingContext each created card inherits, so the
			// template assumes a RideConfigurationVM context; a renamed property fails silently at
			// runtime.
			vehicleComponent.SetBinding(VehicleComponentBase.VehicleProperty, nameof(RideConfigurationVM.SelectedVehicle));
			vehicleComponent.SetBinding(VehicleComponentBase.ChangeVehicleCommandProperty, nameof(RideConfigurationVM.ChangeVehicleCommand));
			vehicleComponent.SetBinding(VehicleComponentBase.RechargeCommandProperty, nameof(RideConfigurationVM.RechargeCommand));
			return vehicleComponent;
		});
	}
}
