/*
 * Stacks a translated caption over the licence plate number and the geolocator number of Vehicle.
 * The two lower labels bind through paths rooted at this component.
 */
using System.Diagnostics.CodeAnalysis;
using Components.MAUI.Extensions;
using veldeRen.Model.Sent;

namespace veldeRen.Components;

/// <summary>
/// Card of the vehicle of a SENT-only ride: its licence plate and the locator reporting its
/// position.
/// </summary>
[ExcludeFromCodeCoverage]
public class SentVehicleComponent : ContentView
{
    public static readonly BindableProperty VehicleProperty = BindableProperty.Create(
        nameof(Vehicle), typeof(SentVehicle), typeof(SentVehicleComponent), null, BindingMode.OneWay);

    public SentVehicle Vehicle
    {
        get => (SentVehicle)GetValue(VehicleProperty);
        set => SetValue(VehicleProperty, value);
    }

    public SentVehicleComponent()
    {
        var header = new Label { TextTransform = TextTransform.Uppercase };
        // Translated text that doesn't depend on Vehicle.
        header.SetBinding(Label.TextProperty, ((IMarkupExtension<BindingBase>)new TranslateExtension { Key = "Vehicle" }).ProvideValue(null));

        var plateNumber = new Label { FontAttributes = FontAttributes.Bold };
        // Both value paths start at this component, so replacing Vehicle updates both labels, and
        // a null Vehicle leaves them blank.
        plateNumber.SetBinding(Label.TextProperty, new Binding("Vehicle.LicensePlateNumber", source: this));

        var geolocator = new Label();
        geolocator.SetBinding(Label.TextProperty, new Binding("Vehicle.GeolocatorNumber", source: this));

        Content = new VerticalStackLayout { Spacing = 4d, Children = { header, plateNumber, geolocator } };
    }
}
