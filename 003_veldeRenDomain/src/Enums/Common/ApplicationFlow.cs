namespace veldeRen.Domain.Enums.Common
{
    /// <summary>
    /// Specifies the flow types within the application.
    /// </summary>
    public enum ApplicationFlow
    {
        /// <summary>
        /// Represents the undefined or unknown application flow.
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// Represents the flow to reset the account PIN.
        /// </summary>
        PinReset,

        /// <summary>
        /// Represents the flow for changing an existing account PIN.
        /// </summary>
        PinChange,

        /// <summary>
        /// Represents the flow for changing the account password.
        /// </summary>
        PasswordChange,

        /// <summary>
        /// Represents the flow for updating application or user settings.
        /// </summary>
        Settings,

        /// <summary>
        /// Represents the flow for removing safeguards.
        /// </summary>
        SafeguardRemoval,

        /// <summary>
        /// Represents the flow for setting up a new account PIN.
        /// </summary>
        PinSet,

        /// <summary>
        /// Represents the flow to restore a previously active ride.
        /// </summary>
        RestoreRide,

        /// <summary>
        /// Represents the flow to configure ride parameters prior to starting a ride.
        /// </summary>
        RideConfiguration,

        /// <summary>
        /// Represents an active ride in progress.
        /// </summary>
        Ride,

        /// <summary>
        /// Represents a ride performed with a ZSL OBU device.
        /// </summary>
        ZslObuRide,

        /// <summary>
        /// Represents the flow configuring the ZSL OBU device before initiating a ride.
        /// </summary>
        ZslObuRideConfiguration,

        // Names the app's screens use for the flows above (same values).
        SetPin = PinSet,
        SET_PIN = PinSet,
        CHANGE_PIN = PinChange,
        ChangeAppPin = PinChange,
        FORGOT_PIN = PinReset,
        CHANGE_PASSWORD = PasswordChange,
        ChangePassword = PasswordChange,
        RemoveSafeguards = SafeguardRemoval,
        MonitoringConfiguration = ZslObuRideConfiguration,
        MonitoringInProgress = ZslObuRide,
        ZslObu = ZslObuRide,
        RideStart = RideConfiguration,
        InitiateRide = RideConfiguration,
        RideAssistant = Ride,

        // Flows of their own.
        START = ZslObuRideConfiguration + 1,
        BasicFlow,
        SelectVehicle,
        AddVehicleToActiveIncident,
        BillingAccountRechargeViaLimitExceeded
    }
}
