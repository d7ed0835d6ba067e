/*
 * Code-behind for an authentication page that publishes a biometrics-login event through Prism's
 * event aggregator each time the page appears.
 */
using Prism.Events;
using Prism.Ioc;

namespace veldeRen.Views.Security;

using System.Diagnostics.CodeAnalysis;

[ExcludeFromCodeCoverage]
public partial class Authentication
{
    readonly IEventAggregator _eventAggregator;

    public Authentication()
    {
        InitializeComponent();
        // The constructor takes no parameters, so the aggregator comes from the global container,
        // which must be set up before this page is created.
        _eventAggregator = Prism.Ioc.ContainerLocator.Current.Resolve<IEventAggregator>();
    }

    protected override void OnAppearing()
    {
        // The event is published without a payload, before the base appearing logic runs.
        _eventAggregator.GetEvent<Events.Common.BiometricsLoginOccuredEvent>().Publish();
        base.OnAppearing();
    }
}
