/*
 * Builds its binding context from a creator resolved through the Prism container, and runs that
 * view model's unload command when the view unloads.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Components.ViewModels.Interfaces;
using Prism.Ioc;

namespace veldeRen.Components;

[ExcludeFromCodeCoverage]
public partial class LocalizationSendDataStatusComponent
{
    public LocalizationSendDataStatusComponent()
    {
        InitializeComponent();
        
        base.BindingContext = ContainerLocator.Container
            .Resolve<ILocalizationDataSentStatusComponentVMCreator>()
            .Create();
    }

    /// <summary>
    /// The cast skips the command when the binding context is not the concrete status view model.
    /// </summary>
    private void OnUnloaded(object sender, EventArgs e)
    {
        (base.BindingContext as ViewModels.LocalizationDataSentStatusComponentVM)?.UnloadCommand.Execute();
    }
}
