/*
 * Builds the home page's vehicle card template: a vehicle component whose vehicle and commands
 * come from its binding context, with the billing-list button always shown.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Classes.Base;
using veldeRen.Components;
using veldeRen.Components.Base;
using Microsoft.Maui.Controls;
using Grid = Microsoft.Maui.Controls.Grid;

namespace veldeRen.Views;

[ExcludeFromCodeCoverage]
public partial class Home : VeldeRenPanelPage
{
    private static DataTemplate CreateVehicleTemplate()
    {
        // The factory runs for each realized item, so every card gets its own component.
        return new DataTemplate(() =>
        {
            var vehicleComponent = new VehicleComponent();
            // Resolved against the component's binding context, which must expose
            // ApplicationContext.CurrentVehicle.
            vehicleComponent.SetBinding(VehicleComponentBase.VehicleProperty, new Binding("ApplicationContext.CurrentVehicle"));
            // Fixed value rather than a binding.
            vehicleComponent.SetValue(VehicleComponentBase.IsBillingListButtonVisibleProperty, true);
            vehicleComponent.SetBinding(VehicleComponentBase.ChangeVehicleCommandProperty, new Binding("ChangeVehicleCommand"));
            vehicleComponent.SetBinding(VehicleComponentBase.RechargeCommandProperty, new Binding("RechargeCommand"));
            vehicleComponent.SetBinding(VehicleComponentBase.BillingAccountsListCommandProperty, new Binding("GoToAccountsCommand"));
            return vehicleComponent;
        });
    }
}
