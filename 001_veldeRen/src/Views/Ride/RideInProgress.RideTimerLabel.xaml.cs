/*
 * Loads the page's XAML, shows the monitor's information button only when the view model has a
 * system-info command, and binds the timer label to the ride timer's text.
 */
using veldeRen.Classes.Base;
using veldeRen.ViewModels.Ride;
using Microsoft.Maui.Controls;

namespace veldeRen.Views.Ride;

public partial class RideInProgress : VeldeRenPanelPage
{
	#region Constructors
	public RideInProgress()
	{
		InitializeComponent();

		// Does nothing unless BindingContext is a RideInProgressVM whose RideService and
		// RideMonitorService are both non-null.
		if (BindingContext as RideInProgressVM is { RideService: { RideMonitorService: { } monitorService } })
		{
			monitorService.IsInformationButtonVisible =
				(BindingContext as RideInProgressVM)?.ShowSystemInfoCommand is { };
		}

		RideTimeTextBlock.SetBinding(Label.TextProperty, "RideService.RideTimer.TimeString");
	}
	#endregion
}
