// Stand-in for PanCardView.CarouselView: shows one item of ItemsSource at a time, the one at
// SelectedIndex, as a view made from ItemTemplate. With IsCyclical the index wraps around the
// items; otherwise an index outside them shows nothing. Nothing is drawn, so there is no swiping.
using System.Collections;
using System.Collections.Specialized;

namespace PanCardView;

public class CarouselView : ContentView
{
    public static readonly BindableProperty ItemsSourceProperty =
        BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(CarouselView),
            propertyChanged: (bindable, oldValue, newValue) => ((CarouselView)bindable).OnItemsSourceChanged((IEnumerable)oldValue, (IEnumerable)newValue));

    public static readonly BindableProperty ItemTemplateProperty =
        BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(CarouselView),
            propertyChanged: (bindable, _, _) => ((CarouselView)bindable).ShowSelectedItem());

    public static readonly BindableProperty SelectedIndexProperty =
        BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(CarouselView), 0, BindingMode.TwoWay,
            propertyChanged: (bindable, _, _) => ((CarouselView)bindable).ShowSelectedItem());

    public static readonly BindableProperty IsCyclicalProperty =
        BindableProperty.Create(nameof(IsCyclical), typeof(bool), typeof(CarouselView), true,
            propertyChanged: (bindable, _, _) => ((CarouselView)bindable).ShowSelectedItem());

    private object _shownItem;

    public IEnumerable ItemsSource
    {
        get => (IEnumerable)GetValue(ItemsSourceProperty);
        set => SetValue(ItemsSourceProperty, value);
    }

    public DataTemplate ItemTemplate
    {
        get => (DataTemplate)GetValue(ItemTemplateProperty);
        set => SetValue(ItemTemplateProperty, value);
    }

    public int SelectedIndex
    {
        get => (int)GetValue(SelectedIndexProperty);
        set => SetValue(SelectedIndexProperty, value);
    }

    /// <summary>Whether moving past the last item comes back to the first.</summary>
    public bool IsCyclical
    {
        get => (bool)GetValue(IsCyclicalProperty);
        set => SetValue(IsCyclicalProperty, value);
    }

    private void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
    {
        if (oldValue is INotifyCollectionChanged oldCollection)
        {
            oldCollection.CollectionChanged -= OnItemsChanged;
        }

        if (newValue is INotifyCollectionChanged newCollection)
        {
            newCollection.CollectionChanged += OnItemsChanged;
        }

        ShowSelectedItem();
    }

    private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => ShowSelectedItem(force: true);

    private void ShowSelectedItem(bool force = false)
    {
        var items = ItemsSource?.Cast<object>().ToList() ?? new List<object>();
        var index = SelectedIndex;

        if (IsCyclical && items.Count > 0)
        {
            index = ((index % items.Count) + items.Count) % items.Count;
        }

        var item = index >= 0 && index < items.Count ? items[index] : null;

        if (item is null || ItemTemplate is null)
        {
            _shownItem = null;
            Content = null;
            return;
        }

        if (!force && ReferenceEquals(item, _shownItem) && Content is not null)
        {
            return;
        }

        var template = ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : ItemTemplate;
        var content = template.CreateContent();
        var view = content as View ?? throw new InvalidOperationException("A CarouselView's ItemTemplate must make a View.");

        view.BindingContext = item;
        _shownItem = item;
        Content = view;
    }
}
