/*
 * Holds the shared bindable state of the vehicle cards, which derived cards lay out. The shown
 * vehicle comes either from Vehicle directly or from RideConfigurationVehicle, which is mapped
 * through AutoMapper into a status vehicle and written into Vehicle. Every change of Vehicle
 * recomputes IsCo2EmissionVisible, so the flag stays in step whichever input was used. The
 * remaining properties are commands, a command parameter and visibility flags, stored for the
 * derived card's bindings.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using AutoMapper;
using Prism.Ioc;
using StatusVehicle = veldeRen.Domain.Models.Backend.Status.Vehicle;
using RideVehicle = veldeRen.Domain.Models.RideConfiguration.Vehicle;

namespace veldeRen.Components.Base;

/// <summary>
/// Root of the vehicle cards (portrait and landscape): the vehicle shown, its billing account
/// actions and the change-vehicle action.
/// </summary>
[ExcludeFromCodeCoverage]
public abstract class VehicleComponentBase : ContentView
{
    /// <summary>
    /// The card reads everything from Vehicle; a status vehicle is shown as it is.
    /// </summary>
    public static readonly BindableProperty VehicleProperty = BindableProperty.Create(
        nameof(Vehicle), typeof(StatusVehicle), typeof(VehicleComponentBase), null, BindingMode.OneWay,
        propertyChanged: (bindable, _, newValue) =>
            ((VehicleComponentBase)bindable).IsCo2EmissionVisible = (newValue as StatusVehicle)?.Co2EmissionClass is not null);

    /// <summary>
    /// A ride configuration vehicle is mapped to the status vehicle the card shows; setting null
    /// leaves the card as it was.
    /// </summary>
    public static readonly BindableProperty RideConfigurationVehicleProperty = BindableProperty.Create(
        nameof(RideConfigurationVehicle), typeof(RideVehicle), typeof(VehicleComponentBase), null, BindingMode.OneWay,
        propertyChanged: (bindable, _, newValue) =>
        {
            // Only a non-null ride vehicle is mapped. The mapper is resolved from the Prism
            // container on each change, so the container must already be set up when such a card
            // is bound. Writing Vehicle then fires its own callback, which updates
            // IsCo2EmissionVisible.
            if (newValue is RideVehicle rideVehicle)
            {
                ((VehicleComponentBase)bindable).Vehicle = IContainerProviderExtensions.Resolve<IMapper>(ContainerLocator.Current).Map<StatusVehicle>(rideVehicle);
            }
        });

    /// <summary>
    /// The commands and the recharge parameter have no change callbacks, and each defaults to null.
    /// </summary>
    public static readonly BindableProperty ChangeVehicleCommandProperty = BindableProperty.Create(
        nameof(ChangeVehicleCommand), typeof(ICommand), typeof(VehicleComponentBase), null);

    public static readonly BindableProperty RechargeCommandProperty = BindableProperty.Create(
        nameof(RechargeCommand), typeof(ICommand), typeof(VehicleComponentBase), null);

    public static readonly BindableProperty RechargeCommandParameterProperty = BindableProperty.Create(
        nameof(RechargeCommandParameter), typeof(object), typeof(VehicleComponentBase), null);

    public static readonly BindableProperty BillingAccountsListCommandProperty = BindableProperty.Create(
        nameof(BillingAccountsListCommand), typeof(ICommand), typeof(VehicleComponentBase), null);

    /// <summary>
    /// The billing list button starts hidden.
    /// </summary>
    public static readonly BindableProperty IsBillingListButtonVisibleProperty = BindableProperty.Create(
        nameof(IsBillingListButtonVisible), typeof(bool), typeof(VehicleComponentBase), false);

    /// <summary>
    /// The shadow frame starts shown.
    /// </summary>
    public static readonly BindableProperty IsShadowFrameVisibleProperty = BindableProperty.Create(
        nameof(IsShadowFrameVisible), typeof(bool), typeof(VehicleComponentBase), true);

    /// <summary>
    /// Starts false, which matches the initial null Vehicle.
    /// </summary>
    public static readonly BindableProperty IsCo2EmissionVisibleProperty = BindableProperty.Create(
        nameof(IsCo2EmissionVisible), typeof(bool), typeof(VehicleComponentBase), false);

    public StatusVehicle Vehicle
    {
        // A card fed through RideConfigurationVehicle reads the mapped status vehicle here, not
        // the ride vehicle.
        get => (StatusVehicle)GetValue(VehicleProperty);
        set => SetValue(VehicleProperty, value);
    }

    public RideVehicle RideConfigurationVehicle
    {
        get => (RideVehicle)GetValue(RideConfigurationVehicleProperty);
        set => SetValue(RideConfigurationVehicleProperty, value);
    }

    /// <summary>
    /// The change button is shown only while this command is set.
    /// </summary>
    public ICommand ChangeVehicleCommand
    {
        get => (ICommand)GetValue(ChangeVehicleCommandProperty);
        set => SetValue(ChangeVehicleCommandProperty, value);
    }

    public ICommand RechargeCommand
    {
        get => (ICommand)GetValue(RechargeCommandProperty);
        set => SetValue(RechargeCommandProperty, value);
    }

    public object RechargeCommandParameter
    {
        get => GetValue(RechargeCommandParameterProperty);
        set => SetValue(RechargeCommandParameterProperty, value);
    }

    public ICommand BillingAccountsListCommand
    {
        get => (ICommand)GetValue(BillingAccountsListCommandProperty);
        set => SetValue(BillingAccountsListCommandProperty, value);
    }

    public bool IsBillingListButtonVisible
    {
        get => (bool)GetValue(IsBillingListButtonVisibleProperty);
        set => SetValue(IsBillingListButtonVisibleProperty, value);
    }

    public bool IsShadowFrameVisible
    {
        get => (bool)GetValue(IsShadowFrameVisibleProperty);
        set => SetValue(IsShadowFrameVisibleProperty, value);
    }

    /// <summary>
    /// Follows Vehicle: the CO2 class is shown only for a vehicle that has one.
    /// </summary>
    public bool IsCo2EmissionVisible
    {
        get => (bool)GetValue(IsCo2EmissionVisibleProperty);
        // Only the Vehicle callback writes this. For example, a null Vehicle, or one whose
        // Co2EmissionClass is null, gives false.
        private set => SetValue(IsCo2EmissionVisibleProperty, value);
    }
}
