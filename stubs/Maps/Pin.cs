// Stand-in for Microsoft.Maui.Controls.Maps.Pin and PinType: a marker on a map.
namespace Microsoft.Maui.Controls.Maps;

public enum PinType
{
    Generic,
    Place,
    SavedPin,
    SearchResult,
}

public class Pin : Element
{
    public static readonly BindableProperty LocationProperty =
        BindableProperty.Create(nameof(Location), typeof(Location), typeof(Pin));

    public static readonly BindableProperty LabelProperty =
        BindableProperty.Create(nameof(Label), typeof(string), typeof(Pin));

    public static readonly BindableProperty AddressProperty =
        BindableProperty.Create(nameof(Address), typeof(string), typeof(Pin));

    public static readonly BindableProperty TypeProperty =
        BindableProperty.Create(nameof(Type), typeof(PinType), typeof(Pin), PinType.Generic);

    public Location Location
    {
        get => (Location)GetValue(LocationProperty);
        set => SetValue(LocationProperty, value);
    }

    public string Label
    {
        get => (string)GetValue(LabelProperty);
        set => SetValue(LabelProperty, value);
    }

    public string Address
    {
        get => (string)GetValue(AddressProperty);
        set => SetValue(AddressProperty, value);
    }

    public PinType Type
    {
        get => (PinType)GetValue(TypeProperty);
        set => SetValue(TypeProperty, value);
    }

    /// <summary>The point of the marker image that sits on the location (0..1 each way).</summary>
    public Point Anchor { get; set; } = new(0.5, 1.0);

    /// <summary>Where the info window hangs from the marker image (0..1 each way).</summary>
    public Point AnchorPosition { get; set; } = new(0.5, 0.0);

    /// <summary>The marker image; none is the default marker.</summary>
    public ImageSource ImageSource { get; set; }
}
