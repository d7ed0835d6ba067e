/*
 * Turns one sent, passed under "SentDetails", into map pins. Its loading and delivery addresses
 * each become a MapLocation labelled with the sent number. Only the loading address is also
 * published as a ChangeLocationEvent for subscribers.
 */
using System.Collections.ObjectModel;
using veldeRen.Classes.Base;
using veldeRen.Domain.Models.Backend.SENT;
using veldeRen.Model.Common.Map;
using Prism.Events;
using Prism.Navigation;
using veldeRen.Events.Maps;
using Location = Microsoft.Maui.Devices.Sensors.Location;

namespace veldeRen.ViewModels.Sent
{
    public class SentMapVM : VeldeRenBindableBase
    {
        private readonly IEventAggregator _eventAggregator;

        public SentMapVM(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            // The collection is created once here and then filled in Initialize, so bindings see
            // additions rather than a replaced instance.
            MapLocations = new ObservableCollection<MapLocation>();
        }

        public override string NavigationIdentifier => NavigationId;

        public static string NavigationId => "SentMap";

        public ObservableCollection<MapLocation> MapLocations { get; init; }

        public override void Initialize(INavigationParameters parameters)
        {
            // Without the key no pins are added, but base initialisation still runs.
            if (parameters.ContainsKey("SentDetails"))
            {
                var sentModel = parameters.GetValue<SentModel>("SentDetails");

                if (sentModel.LoadingAddress is not null)
                {
                    MapLocations.Add(new MapLocation
                    {
                        Location = new Location { Latitude = sentModel.LoadingAddress.Latitude, Longitude = sentModel.LoadingAddress.Longitude },
                        Label = sentModel.SentNumber
                    });
                    // Only the loading address raises the event, so a sent that has only a
                    // delivery address gets a pin but no ChangeLocationEvent.
                    _eventAggregator.GetEvent<ChangeLocationEvent>().Publish((sentModel.LoadingAddress.Latitude, sentModel.LoadingAddress.Longitude));
                }

                if (sentModel.DeliveryAddress is not null)
                {
                    // Both pins carry the same label, the sent number, so the label alone does not
                    // say which one is loading and which is delivery.
                    MapLocations.Add(new MapLocation
                    {
                        Location = new Location { Latitude = sentModel.DeliveryAddress.Latitude, Longitude = sentModel.DeliveryAddress.Longitude },
                        Label = sentModel.SentNumber
                    });
                }
            }

            base.Initialize(parameters);
        }
    }
}
