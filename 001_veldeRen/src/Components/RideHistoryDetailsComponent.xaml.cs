/*
 * Exposes bindable properties for a ride-history details view: a ride model, two boolean flags, a
 * caller-supplied content view, and a CO2 visibility flag that is derived from the model rather
 * than set by callers.
 */
using veldeRen.Converters;
using System.Diagnostics.CodeAnalysis;
using veldeRen.Domain.Models.RideHistory;

namespace veldeRen.Components;

[ExcludeFromCodeCoverage]
public partial class RideHistoryDetailsComponent : ContentView
{
    /// <summary>
    /// Each time the model changes, the callback recomputes IsCo2EmissionVisible. A null model,
    /// missing general ride data or vehicle, or a null or empty Co2EmissionClass all give false, so
    /// setting the model to null hides the rows. The callback runs only on a change, so the flag
    /// stays false until a model is first assigned.
    /// </summary>
    public static readonly BindableProperty RideHistoryModelProperty = BindableProperty.Create(
        nameof(RideHistoryModel), typeof(RideHistoryModel), typeof(RideHistoryDetailsComponent), null, BindingMode.OneWay,
        propertyChanged: (bindable, _, newValue) =>
            ((RideHistoryDetailsComponent)bindable).IsCo2EmissionVisible =
                !string.IsNullOrEmpty((newValue as RideHistoryModel)?.RideHistoryGeneralRideData?.Vehicle?.Co2EmissionClass));

    public static readonly BindableProperty IsTolledProperty = BindableProperty.Create(
        nameof(IsTolled), typeof(bool), typeof(RideHistoryDetailsComponent), false);

    public static readonly BindableProperty IsSentProperty = BindableProperty.Create(
        nameof(IsSent), typeof(bool), typeof(RideHistoryDetailsComponent), false);

    public static readonly BindableProperty RideHistoryEventContentProperty = BindableProperty.Create(
        nameof(RideHistoryEventContent), typeof(View), typeof(RideHistoryDetailsComponent), null);

    public static readonly BindableProperty IsCo2EmissionVisibleProperty = BindableProperty.Create(
        nameof(IsCo2EmissionVisible), typeof(bool), typeof(RideHistoryDetailsComponent), false);

    public RideHistoryModel RideHistoryModel
    {
        get => (RideHistoryModel)GetValue(RideHistoryModelProperty);
        set => SetValue(RideHistoryModelProperty, value);
    }

    public bool IsTolled
    {
        get => (bool)GetValue(IsTolledProperty);
        set => SetValue(IsTolledProperty, value);
    }

    public bool IsSent
    {
        get => (bool)GetValue(IsSentProperty);
        set => SetValue(IsSentProperty, value);
    }

    /// <summary>
    /// The list of ride events shown under the trip details header; each page brings its own.
    /// </summary>
    public View RideHistoryEventContent
    {
        get => (View)GetValue(RideHistoryEventContentProperty);
        set => SetValue(RideHistoryEventContentProperty, value);
    }

    /// <summary>
    /// Follows RideHistoryModel: the CO2 class rows show only when the ride's vehicle has one.
    /// </summary>
    public bool IsCo2EmissionVisible
    {
        get => (bool)GetValue(IsCo2EmissionVisibleProperty);
        // Writes come from the RideHistoryModel callback above; the private setter keeps callers
        // of the property from overriding the derived value.
        private set => SetValue(IsCo2EmissionVisibleProperty, value);
    }

    public RideHistoryDetailsComponent()
    {
        // Loads the XAML-defined layout.
        InitializeComponent();
    }
}
