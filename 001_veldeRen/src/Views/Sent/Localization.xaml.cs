/*
 * Places a labelled pin on two maps whenever a PinAddEvent is published, but only while the page
 * is showing. The constructor resolves the shared Prism event aggregator. OnAppearing subscribes
 * and keeps the token, and OnDisappearing unsubscribes with that token, so the two overrides must
 * stay paired.
 */
using veldeRen.Events.Maps;
using Microsoft.Maui.Controls.Maps;
using Microsoft.Maui.Maps;
using Prism.Events;
using Prism.Ioc;

namespace veldeRen.Views.Sent;

public partial class Localization
{
    private readonly IEventAggregator _eventAggregator;
    /// <summary>
    /// Holds the token from the latest OnAppearing subscription, which OnDisappearing passes to
    /// Unsubscribe.
    /// </summary>
    private SubscriptionToken _pinAddEventToken;

    public Localization()
    {
        InitializeComponent();

        _eventAggregator = ContainerLocator.Current.Resolve<IEventAggregator>();
    }
    
    protected override void OnAppearing()
    {
        _pinAddEventToken = _eventAggregator.GetEvent<PinAddEvent>().Subscribe(coordinates =>
        {
            // The payload's type value becomes the pin label.
            CreatePin(coordinates.latitude, coordinates.longitude, coordinates.type);
        });
        
        base.OnAppearing();
    }

    protected override void OnDisappearing()
    {
        _eventAggregator.GetEvent<PinAddEvent>().Unsubscribe(_pinAddEventToken);
        
        base.OnDisappearing();
    }
    
    private void CreatePin(double latitude, double longitude, string locationName)
    {
        MapP.Pins.Add(new Pin { Location = new Location(latitude, longitude), Label = locationName });

        // Centres the map on the new pin with a span of 0.01 degrees of latitude and longitude.
        MapP.MoveToRegion(new MapSpan(new Location(latitude, longitude), 0.01, 0.01));
        
        MapL.Pins.Add(new Pin { Location = new Location(latitude, longitude), Label = locationName });

        MapL.MoveToRegion(new MapSpan(new Location(latitude, longitude), 0.01, 0.01));
    }
}
