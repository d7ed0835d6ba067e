// Stand-in for Microsoft.Maui.Controls.Maps.Map: a map view holding its region, pins (made from
// ItemsSource with ItemTemplate, or added to Pins) and map elements. Nothing is drawn here, so the
// map shows exactly the region it was last moved to.
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Microsoft.Maui.Maps;

namespace Microsoft.Maui.Controls.Maps;

public class Map : View
{
    public static readonly BindableProperty ItemsSourceProperty =
        BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(Map),
            propertyChanged: (bindable, oldValue, newValue) => ((Map)bindable).OnItemsSourceChanged((IEnumerable)oldValue, (IEnumerable)newValue));

    public static readonly BindableProperty ItemTemplateProperty =
        BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(Map),
            propertyChanged: (bindable, _, _) => ((Map)bindable).CreatePinsFromItems());

    public static readonly BindableProperty IsShowingUserProperty =
        BindableProperty.Create(nameof(IsShowingUser), typeof(bool), typeof(Map), false);

    public static readonly BindableProperty IsZoomEnabledProperty =
        BindableProperty.Create(nameof(IsZoomEnabled), typeof(bool), typeof(Map), true);

    public static readonly BindableProperty IsScrollEnabledProperty =
        BindableProperty.Create(nameof(IsScrollEnabled), typeof(bool), typeof(Map), true);

    public static readonly BindableProperty MapTypeProperty =
        BindableProperty.Create(nameof(MapType), typeof(MapType), typeof(Map), MapType.Street);

    private readonly List<Pin> _itemPins = new();

    public Map()
    {
        Pins.CollectionChanged += OnPinsChanged;
        MapElements.CollectionChanged += OnMapElementsChanged;
    }

    public Map(MapSpan region) : this()
    {
        MoveToRegion(region);
    }

    public IEnumerable ItemsSource
    {
        get => (IEnumerable)GetValue(ItemsSourceProperty);
        set => SetValue(ItemsSourceProperty, value);
    }

    /// <summary>Makes a <see cref="Pin"/> for each item of <see cref="ItemsSource"/>.</summary>
    public DataTemplate ItemTemplate
    {
        get => (DataTemplate)GetValue(ItemTemplateProperty);
        set => SetValue(ItemTemplateProperty, value);
    }

    public bool IsShowingUser
    {
        get => (bool)GetValue(IsShowingUserProperty);
        set => SetValue(IsShowingUserProperty, value);
    }

    public bool IsZoomEnabled
    {
        get => (bool)GetValue(IsZoomEnabledProperty);
        set => SetValue(IsZoomEnabledProperty, value);
    }

    public bool IsScrollEnabled
    {
        get => (bool)GetValue(IsScrollEnabledProperty);
        set => SetValue(IsScrollEnabledProperty, value);
    }

    public MapType MapType
    {
        get => (MapType)GetValue(MapTypeProperty);
        set => SetValue(MapTypeProperty, value);
    }

    public PinCollection Pins { get; } = new();

    public ObservableCollection<MapElement> MapElements { get; } = new();

    /// <summary>The region the map shows.</summary>
    public MapSpan VisibleRegion { get; private set; }

    public void MoveToRegion(MapSpan mapSpan)
    {
        VisibleRegion = mapSpan ?? throw new ArgumentNullException(nameof(mapSpan));
        OnPropertyChanged(nameof(VisibleRegion));
    }

    /// <summary>
    /// Pins here are only re-parented: a pin with a null Label is accepted, where MAUI's Map throws
    /// ArgumentException for it, and on a reset (Clear) the removed pins keep this map as their
    /// Parent.
    /// </summary>
    private void OnPinsChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        if (e.Action == NotifyCollectionChangedAction.Reset)
        {
            return;
        }

        foreach (Pin pin in e.OldItems ?? Array.Empty<Pin>())
        {
            if (pin.Parent == this)
            {
                pin.Parent = null;
            }
        }

        foreach (Pin pin in e.NewItems ?? Array.Empty<Pin>())
        {
            pin.Parent = this;
        }
    }

    private void OnMapElementsChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        foreach (MapElement element in e.OldItems ?? Array.Empty<MapElement>())
        {
            element.Parent = null;
        }

        foreach (MapElement element in e.NewItems ?? Array.Empty<MapElement>())
        {
            element.Parent = this;
        }
    }

    private void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
    {
        if (oldValue is INotifyCollectionChanged oldCollection)
        {
            oldCollection.CollectionChanged -= OnItemsSourceCollectionChanged;
        }

        if (newValue is INotifyCollectionChanged newCollection)
        {
            newCollection.CollectionChanged += OnItemsSourceCollectionChanged;
        }

        CreatePinsFromItems();
    }

    /// <summary>A reset of the items (a Clear) clears every pin of the map, those added to Pins as well.</summary>
    private void OnItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        if (e.Action == NotifyCollectionChangedAction.Reset)
        {
            Pins.Clear();
        }

        // Any change to the items, an Add included, rebuilds every item pin, so earlier Pin
        // objects are dropped; MAUI's Map updates only the pins of the items that changed.
        CreatePinsFromItems();
    }

    private void CreatePinsFromItems()
    {
        foreach (var pin in _itemPins)
        {
            Pins.Remove(pin);
        }

        _itemPins.Clear();

        if (ItemsSource is null || ItemTemplate is null)
        {
            return;
        }

        foreach (var item in ItemsSource)
        {
            // A selector comes in through ItemTemplate only, as there is no ItemTemplateSelector
            // property such as MAUI's Map has; a template that makes no Pin throws
            // InvalidOperationException.
            var template = ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : ItemTemplate;

            if (template.CreateContent() is not Pin pin)
            {
                throw new InvalidOperationException("A map's ItemTemplate must make a Pin.");
            }

            pin.BindingContext = item;
            _itemPins.Add(pin);
            Pins.Add(pin);
        }
    }
}
