using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Model.Sent
{
    /// <summary>
    /// The vehicle of a SENT-only ride as shown on the ride screen: its plate and the locator
    /// that reports its position.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class SentVehicle
    {
        public string LicensePlateNumber { get; set; }

        public string GeolocatorNumber { get; set; }
    }
}
