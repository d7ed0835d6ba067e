/*
 * Request body for activating a vehicle. Type is fixed, and TrackingDevice is derived from
 * TrackingZslBusinessId, so the two always agree.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Domain.Models.Backend.ActivateVehicle;

[ExcludeFromCodeCoverage]
public class ActivateVehicleParameters
{
    /// <summary>
    /// Backing field, kept separate so that the setter below can also update TrackingDevice.
    /// </summary>
    private string _trackingZslBusinessId;

    public long FixTimeEpoch { get; set; }

    /// <summary>
    /// Json type property is always 'activatevehicle'
    /// </summary>
    public string Type => "activatevehicle";

    /// <summary>
    /// Defaults to true, so a new request starts activation unless Start is set to false.
    /// </summary>
    public bool Start { get; set; } = true;

    public long VehicleId { get; set; }

    public bool TollCategoryIncreaseFlag { get; set; }

    public long BillingAccountId { get; set; }

    public string TrackingZslBusinessId
    {
        get => _trackingZslBusinessId;
        set
        {
            _trackingZslBusinessId = value;
            // Any non-null id, even an empty string, gives "zsl"; setting it back to null gives
            // "mobile".
            TrackingDevice = value != null ? "zsl" : "mobile";
        }
    }

    /// <summary>
    /// The setter is private, so only the TrackingZslBusinessId setter changes it; "mobile" matches
    /// the starting null id.
    /// </summary>
    public string TrackingDevice { get; private set; } = "mobile";
}
