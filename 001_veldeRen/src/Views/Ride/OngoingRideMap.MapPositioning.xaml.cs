/*
 * Sets up the ongoing-ride map page with a scoped view model as binding context and a
 * container-resolved map manager. A ride-type toggle event clears the map's instances and
 * subscriptions, then calls the view model's OnDestroy. Other methods position and center the map
 * on given locations, notify the view model after a delay, and warn about operator swaps.
 */
using Android.Media;
using veldeRen.Classes.Base;
using veldeRen.Classes.Bases;
using veldeRen.Classes.Constants;
using veldeRen.Controls;
using veldeRen.Models;
using veldeRen.Prism.Events;
using veldeRen.Services.Navigation.Intent;
using veldeRen.Services.Navigation.Interfaces;
using veldeRen.Services.Options;
using veldeRen.Services.Permission.Interfaces;
using veldeRen.ViewModels.Ride;
using Google.Android.Material.Tabs;
using Microsoft.Maui.Controls.Maps;
using Mopups.Services;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Views.Ride;

[ExcludeFromCodeCoverage]
public partial class OngoingRideMap : VeldeRenPage
{
	readonly IMapManager _mapManager;

	/// <summary>
	/// Each pin reads Location and Label from its bound item, so items shown with this template
	/// need both properties.
	/// </summary>
	internal static DataTemplate PinTemplate { get; } = new DataTemplate(() =>
	{
		var pin = new Pin();
		pin.SetBinding(Pin.LocationProperty, new Binding("Location"));
		pin.SetBinding(Pin.LabelProperty, new Binding("Label"));
		return pin;
	});

	public OngoingRideMap()
	{
		InitializeComponent();
		BindingContext = this.CreateScope().Create<OngoingRideMapViewModel>();
		EventAggregator.GetEvent<EventRideTypeToggled>().Subscribe(() =>
		{
			try
			{
				var mapViewService = new MapViewService(mapView);
				// Subscriptions are reset before the map instances are removed, and the view model
				// is destroyed last.
				ResetSubscriptions();
				mapViewService.RemoveAllInstances();

				((OngoingRideMapViewModel)BindingContext).OnDestroy();
			}
			catch (Exception ex)
			{

			}
		});
		_toolbar = pmToolBar;
		_mapManager = Container.Resolve<IMapManager>();
	}

	public void LoadParameterizedMapPosition(ERL_Status status, List<Location> locations)
	{
		try
		{
			// Positioning runs before centering, and both use the same status and locations.
			mapView.DependencySyncNonOB(() =>
			{
				_mapManager.LoadParameterizedMapPosition(status, locations);
				_mapManager.CenterMapToMultiplePartners(status, locations);
			});
		}
		catch
		{
		}
	}

	public async Task LoadMapRecenterTask(long delayTimeInMillisec)
	{
		// With 500, the wait is half a second; the view model is notified only if it is still the
		// binding context.
		await Task.Delay(TimeSpan.FromMilliseconds(delayTimeInMillisec));
		if (BindingContext is OngoingRideMapViewModel viewModel)
		{
			viewModel.WhenMapLoaded(true);
		}
	}

	public async Task NotifyOperatorSwapped(bool isOperatorChanged)
	{
		if (BindingContext is OngoingRideMapViewModel viewModel)
		{
			bool isRideLeader = await CheckPermission<SplittingRideTaskPermission>();
			// The popup appears only when the operator changed, the user lacks the splitting
			// permission, and the ride is not intra-operator.
			if (isOperatorChanged && !isRideLeader && BindingContext is OngoingRideMapViewModel ongoingMapVm && !ongoingMapVm.IsIntraOperator)
			{
				// The dialog has a single button, and it closes the top popup.
				var okButton = new AlertDialogModel { Name = Translate.LI_Splitting_Ride, OnProceedTask = async () => await MopupService.Instance.PopAsync(), ShowCancelButton = false };
				await ShowErrorPopUp(new PopUpMessageType(Translate.LW_B_Operator_swapped, Translate.ITC_ROP_Continue_in_new_session), okButton);
			}
		}
	}

}
