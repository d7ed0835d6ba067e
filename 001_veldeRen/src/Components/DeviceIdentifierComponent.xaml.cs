/*
 * Loads the XAML layout, then sets the binding context to a view model made by a creator resolved
 * from the Prism container.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Components.ViewModels;
using veldeRen.Components.ViewModels.Interfaces;
using Prism.Ioc;

namespace veldeRen.Components;

[ExcludeFromCodeCoverage]
public partial class DeviceIdentifierComponent : ContentView
{
    public DeviceIdentifierComponent()
    {
        InitializeComponent();

        // The static container locator must be set up before this view is constructed.
        var viewModelCreator = ContainerLocator.Container.Resolve<IDeviceIdentifierComponentVMCreator>();

        var viewModel = viewModelCreator.Create();

        BindingContext = viewModel;
    }
}
