/*
 * Builds the view from its XAML, then binds it to a view model made by a creator resolved from
 * Prism's container.
 */
using Prism.Ioc;

namespace veldeRen.Components;

public partial class DeviceIdentifierSimpleComponent : ContentView
{
	public DeviceIdentifierSimpleComponent()
	{
		InitializeComponent();
		this.BindingContext = ContainerLocator.Container.Resolve<ViewModels.Interfaces.IDeviceIdentifierComponentVMCreator>().Create();
	}
}
