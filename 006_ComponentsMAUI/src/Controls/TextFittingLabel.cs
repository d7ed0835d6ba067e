/*
 * Adds an ItemsSource to Label. When that source raises collection change notifications, the label
 * asks its TextFittingLabelHandler to run its ItemsSource mapping again. One handler delegate per
 * label is created lazily and is moved from the old source to the new one on each ItemsSource
 * change. OnItemsSourceChanged is a settable callback that this class never invokes.
 */
using System.Collections;
using System.Collections.Specialized;
using Components.MAUI.Handlers;
using Microsoft.Maui.Controls;

namespace Components.MAUI.Controls;
public class TextFittingLabel : Label
{
    public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(TextFittingLabel),
        propertyChanged: ItemsSourcePropertyChanged);

    public IEnumerable ItemsSource
    {
        get => (IEnumerable)GetValue(ItemsSourceProperty);
        set => SetValue(ItemsSourceProperty, value);
    }

    public System.Action<int>? OnItemsSourceChanged { get; set; }

    private NotifyCollectionChangedEventHandler? _collectionChangedHandler;

    private static void ItemsSourcePropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var owner = (TextFittingLabel)bindable;
        // The delegate is created on the first change only and then reused.
        var handler = owner._collectionChangedHandler ??= new NotifyCollectionChangedEventHandler(OnCollectionChanged);

        if (oldValue is INotifyCollectionChanged oldCollection)
        {
            oldCollection.CollectionChanged -= handler;
        }

        // Sources that do not raise INotifyCollectionChanged, such as arrays, never trigger an
        // update after assignment.
        if (newValue is INotifyCollectionChanged newCollection)
        {
            // Removing before adding keeps a single subscription if the same collection is
            // assigned again.
            newCollection.CollectionChanged -= handler;
            newCollection.CollectionChanged += handler;
        }

        // The handler is created once per label and stored, so the same handler is
        // removed from the old collection and added to the new one.
        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // bindable is captured from the call that created the delegate, which is the same
            // label that stores it.
            if (bindable is not TextFittingLabel label)
                return;

            // Changes are ignored while no handler, or a handler of another type, is attached.
            if (label.Handler is not TextFittingLabelHandler fittingLabelHandler)
                return;

            fittingLabelHandler.UpdateValue(nameof(ItemsSource));
        }
    }
}
