/*
 * Wires the ride-in-progress page's controls to its view model in code. SetupUI binds visibility,
 * binding contexts and tap commands of named page elements, and creates the toll, weight and
 * trailer controls, which it adds to StackLayoutTollPass. Each binding goes through
 * BindToViewModel or CreateVisibilityTrigger, which take the page as source and prefix the path
 * with BindingContext, so every binding reads the page's current view model. SetupUI must run
 * after the named elements exist, and only once, since each call adds new controls and gesture
 * recognizers.
 */
using veldeRen.Classes.Base;
using veldeRen.View.Controls.RideControl;
using veldeRen.ViewModels.Ride;
using Microsoft.Maui.Controls;
using System;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Views.Ride;

[ExcludeFromCodeCoverage]
public partial class RideInProgress : VeldeRenPanelPage
{
    [ExcludeFromCodeCoverage(Justification = "UI rendering logic excluded from coverage.")]
    protected void SetupUI()
    {
        BindToViewModel(this, TitleProperty, nameof(RideInProgressVM.Title));

        BindToViewModel(btnSentInfo, IsVisibleProperty, nameof(RideInProgressVM.ShowSentVehicle));
        // Setting btnSentInfo's BindingContext to SentVehicle makes that button's own bindings
        // resolve against the vehicle, while the IsVisible binding above still reads the view
        // model through the page source.
        BindToViewModel(btnSentInfo, BindingContextProperty, nameof(RideInProgressVM.SentVehicle));

        // Dotted string paths reach into nested view-model objects; unlike nameof, they are not
        // checked by the compiler, so a renamed property silently breaks the binding.
        BindToViewModel(btnSetting, IsVisibleProperty, "RideService.TolledRideInProgress");
        BindToViewModel(btnSetting, BindingContextProperty, "RideConfiguration.Vehicle");
        TapGestureRecognizer rechargeTap = new TapGestureRecognizer();
        BindToViewModel(rechargeTap, TapGestureRecognizer.CommandProperty, nameof(RideInProgressVM.RechargeCommand));
        // Tapping passes the configured vehicle as the parameter of RechargeCommand.
        BindToViewModel(rechargeTap, TapGestureRecognizer.CommandParameterProperty, "RideConfiguration.Vehicle");
        btnSetting.GestureRecognizers.Add(rechargeTap);

        BindToViewModel(StackLayoutTollPass, IsVisibleProperty, nameof(RideInProgressVM.IsTolledOptionVisible));
        TollSwitchControl tollSwitch = new TollSwitchControl();
        BindToViewModel(tollSwitch, TollSwitchControl.IsToggledProperty, nameof(RideInProgressVM.IsTolled));
        BindToViewModel(tollSwitch, TollSwitchControl.CommandProperty, nameof(RideInProgressVM.HandleTolledSwitchCommand));
        // The switch and its container both follow IsTolledOptionVisible.
        BindToViewModel(tollSwitch, IsVisibleProperty, nameof(RideInProgressVM.IsTolledOptionVisible));
        StackLayoutTollPass.Children.Add(tollSwitch);

        BindToViewModel(WeightTollPasLabel, IsVisibleProperty, "RideService.TolledRideInProgress");
        WeightInformationControl weightInformation = new WeightInformationControl();
        BindToViewModel(weightInformation, IsVisibleProperty, nameof(RideInProgressVM.IsWeightSectionVisible));
        BindToViewModel(weightInformation, WeightInformationControl.CommandProperty, nameof(RideInProgressVM.ShowWeightInformationCommand));
        StackLayoutTollPass.Children.Add(weightInformation);

        TrailerSwitchControl trailerSwitch = new TrailerSwitchControl();
        BindToViewModel(trailerSwitch, TrailerSwitchControl.IsToggledProperty, nameof(RideInProgressVM.TravelingWithTrailer));
        BindToViewModel(trailerSwitch, TrailerSwitchControl.CommandProperty, nameof(RideInProgressVM.HandleTravelingWithTrailerSwitchCommand));
        // While TravelingWithTrailer equals true, this trigger sets the switch visible; it works
        // alongside the IsWeightSectionVisible binding below.
        trailerSwitch.Triggers.Add(CreateVisibilityTrigger(typeof(TrailerSwitchControl), nameof(RideInProgressVM.TravelingWithTrailer), true, true));
        BindToViewModel(trailerSwitch, IsVisibleProperty, nameof(RideInProgressVM.IsWeightSectionVisible));
        StackLayoutTollPass.Children.Add(trailerSwitch);
        // Hides the label while IsWeightSectionVisible is false, on top of its
        // TolledRideInProgress binding.
        WeightTollPasLabel.Triggers.Add(CreateVisibilityTrigger(WeightTollPasLabel.GetType(), nameof(RideInProgressVM.IsWeightSectionVisible), false, false));

        BindToViewModel(btnShowMap, IsVisibleProperty, "RideService.SentRideInProgress");
        TapGestureRecognizer showMapTap = new TapGestureRecognizer();
        BindToViewModel(showMapTap, TapGestureRecognizer.CommandProperty, nameof(RideInProgressVM.GoToMapWithLocationsCommand));
        btnShowMap.GestureRecognizers.Add(showMapTap);

        BindToViewModel(lblInfoActiveSent, IsVisibleProperty, "RideService.SentRideInProgress");
        BindToViewModel(btnInformActiveSent, BindingContextProperty, "RideConfiguration.SENTConfig.SentList");
        TapGestureRecognizer sentListTap = new TapGestureRecognizer();
        BindToViewModel(sentListTap, TapGestureRecognizer.CommandProperty, nameof(RideInProgressVM.ShowSentListCommand));
        btnInformActiveSent.GestureRecognizers.Add(sentListTap);

        BindToViewModel(svInformationActiveSent, BindingContextProperty, nameof(RideInProgressVM.FirstActiveSentItem));
        // OpenDetailsSent and the svInformationActiveSent tap both get FirstActiveSentItem as
        // parameter, but they run different commands.
        BindToViewModel(OpenDetailsSent, TapGestureRecognizer.CommandParameterProperty, nameof(RideInProgressVM.FirstActiveSentItem));
        BindToViewModel(OpenDetailsSent, TapGestureRecognizer.CommandProperty, nameof(RideInProgressVM.OpenSentDetailsCommand));
        TapGestureRecognizer sentDetailsTap = new TapGestureRecognizer();
        BindToViewModel(sentDetailsTap, TapGestureRecognizer.CommandParameterProperty, nameof(RideInProgressVM.FirstActiveSentItem));
        BindToViewModel(sentDetailsTap, TapGestureRecognizer.CommandProperty, nameof(RideInProgressVM.GoToSentDetailsCommand));
        svInformationActiveSent.GestureRecognizers.Add(sentDetailsTap);

        // lblInfoActiveSent and btnShowMap both run GoToMapWithLocationsCommand, each through its
        // own recognizer instance.
        TapGestureRecognizer sentMapTap = new TapGestureRecognizer();
        BindToViewModel(sentMapTap, TapGestureRecognizer.CommandProperty, nameof(RideInProgressVM.GoToMapWithLocationsCommand));
        lblInfoActiveSent.GestureRecognizers.Add(sentMapTap);
    }

    /// <summary>
    /// Because the source is the page, the path "RideService.TolledRideInProgress" becomes
    /// "BindingContext.RideService.TolledRideInProgress" and reads the page's view model, even when
    /// the target's own BindingContext was rebound, as with btnSentInfo.
    /// </summary>
    private void BindToViewModel(BindableObject target, BindableProperty property, string path)
    {
        target.SetBinding(property, new Binding($"{nameof(BindingContext)}.{path}", source: this));
    }

    /// <summary>
    /// The bound value is compared with value; while they are equal, IsVisible is set to isVisible,
    /// and when they stop being equal the DataTrigger removes its setter. targetType must match the
    /// type of the element the trigger is added to.
    /// </summary>
    private DataTrigger CreateVisibilityTrigger(Type targetType, string path, bool value, bool isVisible)
    {
        return new DataTrigger(targetType)
        {
            Binding = new Binding($"{nameof(BindingContext)}.{path}", source: this),
            Value = value,
            Setters =
            {
                new Setter { Property = IsVisibleProperty, Value = isVisible }
            }
        };
    }
}
