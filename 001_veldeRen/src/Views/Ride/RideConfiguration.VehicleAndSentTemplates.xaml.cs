/*
 * Builds the ride configuration page's vehicle and SENT views in code. The portrait and landscape
 * vehicle views carry the same three bindings, using paths named after RideConfigurationVM members
 * and resolved against the BindingContext they inherit. The SENT header and item builders use the
 * instance method FindResource for styles, margins and a converter, while the vehicle builders are
 * static.
 */
using veldeRen.Classes.Base;
using veldeRen.Components;
using veldeRen.Components.Base;
using veldeRen.ViewModels.Ride;
using Microsoft.Maui.Controls;

namespace veldeRen.Views.Ride;

public partial class RideConfiguration : VeldeRenPage
{
	private static DataTemplate CreateVehicleTemplate()
	{
		// The factory runs on every CreateContent call, so each call yields a new, separately
		// bound component.
		return new DataTemplate(() =>
		{
			var vehicleComponent = new VehicleComponent();
			vehicleComponent.SetBinding(VehicleComponentBase.VehicleProperty, nameof(RideConfigurationVM.SelectedVehicle));
			vehicleComponent.SetBinding(VehicleComponentBase.ChangeVehicleCommandProperty, nameof(RideConfigurationVM.ChangeVehicleCommand));
			vehicleComponent.SetBinding(VehicleComponentBase.RechargeCommandProperty, nameof(RideConfigurationVM.RechargeCommand));
			return vehicleComponent;
		});
	}

	private static object LoadPortraitTemplate() => CreateVehicleTemplate().CreateContent();

	private static object LoadLandscapeTemplate()
	{
		// These bindings must stay in step with CreateVehicleTemplate, or one orientation will
		// lose a property or command.
		var vehicleComponent = new VehicleLandscapeComponent();
		vehicleComponent.SetBinding(VehicleComponentBase.VehicleProperty, nameof(RideConfigurationVM.SelectedVehicle));
		vehicleComponent.SetBinding(VehicleComponentBase.ChangeVehicleCommandProperty, nameof(RideConfigurationVM.ChangeVehicleCommand));
		vehicleComponent.SetBinding(VehicleComponentBase.RechargeCommandProperty, nameof(RideConfigurationVM.RechargeCommand));
		return vehicleComponent;
	}

	/// <summary>
	/// Header of a group of chosen SENT applications: the vehicle plate they belong to.
	/// </summary>
	private object LoadSentGroupHeaderTemplate()
	{
		var header = new Label();
		header.SetValue(VisualElement.StyleProperty, FindResource("DescriptionMediumLabelGray"));
		header.Margin = (Thickness)FindResource("StandardTopBottomMargin");
		// The group's Name passes through VehiclePlateNumberConverter before it reaches the header
		// text.
		header.SetBinding(Label.TextProperty, new Binding(nameof(Model.Sent.SentListItemGroup.Name), converter: (IValueConverter)FindResource("VehiclePlateNumberConverter")));
		return header;
	}

	private object LoadSentItemTemplate()
	{
		var sentInfo = new SentInfoComponentLight();
		sentInfo.Margin = (Thickness)FindResource("SmallBottomMargin");
		// The path "." binds SentModel to the whole list item rather than to one of its
		// properties.
		sentInfo.SetBinding(SentInfoComponentLight.SentModelProperty, new Binding("."));
		return sentInfo;
	}
}
