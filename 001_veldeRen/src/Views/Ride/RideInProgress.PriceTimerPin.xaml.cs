/*
 * Puts one fixed, non-draggable placemark, bound to the ride, on the price timer pin the first
 * time the binding context changes.
 */
using veldeRen.Classes.Base;

namespace veldeRen.Views.Ride;

public partial class RideInProgress : VeldeRenPanelPage
{
	public RideInProgress()
	{
		BindingContextChanged += OnBindingContextChanged;

		InitializeComponent();
	}

	private void OnBindingContextChanged(object? sender, EventArgs e)
	{
		// Unsubscribing here means later context changes never rebuild the placemark.
		BindingContextChanged -= OnBindingContextChanged;

		PriceTimerPin.Placemarks = [
			new Placemark {
				// This is null when the context is not a VeldeRenPanelVM.
				BindingContext = (BindingContext as VeldeRenPanelVM)?.Ride,
				Location = new Location(2,2),
				IsDraggable = false
			}
		];
	}

	public ViewModels.Ride.RideInProgressVM Vm => (ViewModels.Ride.RideInProgressVM)BindingContext;
}
