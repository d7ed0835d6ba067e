/*
 * Recenters this page's map whenever a location-change event is published through Prism's event
 * aggregator. The constructor subscribes and keeps the token so that OnDisappearing can remove the
 * subscription.
 */
using Components.MAUI.Extensions;
using veldeRen.Classes.Base;
using veldeRen.Events.Maps;
using veldeRen.Model.Common.Map;
using veldeRen.ViewModels.Sent;
using Microsoft.Maui.Maps;
using Prism.Events;
using Prism.Ioc;
using System.Diagnostics.CodeAnalysis;
using Map = Microsoft.Maui.Controls.Maps.Map;

namespace veldeRen.Views.Sent;

[ExcludeFromCodeCoverage]
public partial class SentMap : VeldeRenPage
{
    public SentMap()
    {
        InitializeComponent();
        _eventAggregator = ContainerLocator.Current.Resolve<IEventAggregator>();
        _changeLocationEventToken = _eventAggregator.GetEvent<ChangeLocationEvent>().Subscribe((coordinates) =>
        {
            // MapSpan takes the center plus latitude and longitude extents in degrees, so each
            // move shows a 4-by-4 degree area around the received coordinates.
            Map.MoveToRegion(new MapSpan(new Location(coordinates.latitude, coordinates.longitude), 4, 4));
        });
    }

    protected override void OnDisappearing()
    {
        // Removing the subscription by its token stops published location changes from reaching
        // this page once it leaves the screen.
        _eventAggregator.GetEvent<ChangeLocationEvent>().Unsubscribe(_changeLocationEventToken);

        base.OnDisappearing();
    }

    private readonly IEventAggregator _eventAggregator;
    private readonly SubscriptionToken _changeLocationEventToken;
}
