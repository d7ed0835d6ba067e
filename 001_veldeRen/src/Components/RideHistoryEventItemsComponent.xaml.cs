/*
 * Exposes a list of ride history events on a content view as a bindable property, so a parent can
 * bind the list while the view's markup, built in the constructor, reads it.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Domain.Models.RideHistory;

namespace veldeRen.Components;

[ExcludeFromCodeCoverage]
public partial class RideHistoryEventItemsComponent : ContentView
{
    /// <summary>
    /// Defaults to null and binds one way, so changes flow from the source into this view only.
    /// </summary>
    public static readonly BindableProperty RideHistoryEventsProperty =
        BindableProperty.Create(nameof(RideHistoryEvents),
            typeof(IList<RideHistoryEvent>),
            typeof(RideHistoryEventItemsComponent),
            null,
            BindingMode.OneWay);

    public IList<RideHistoryEvent> RideHistoryEvents
    {
        // Returns null until a list is set or bound, so readers must handle the empty case.
        get => (IList<RideHistoryEvent>)GetValue(RideHistoryEventsProperty);
        set => SetValue(RideHistoryEventsProperty, value);
    }

    public RideHistoryEventItemsComponent()
    {
        InitializeComponent();
    }
}
