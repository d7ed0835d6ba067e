/*
 * A MAUI view that takes a list of ride history events through a bindable property, so a page can
 * bind the list and this view's XAML can display it.
 */
using veldeRen.Converters;
using veldeRen.Domain.Models.RideHistory;
using veldeRen.ViewModels.Ride;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Components;

[ExcludeFromCodeCoverage]
public partial class RideSummaryEventItemsComponent : ContentView
{
	/// <summary>
	/// No default value or change callback is given, so the property is null until bound and
	/// changes reach the XAML only through bindings.
	/// </summary>
	public static readonly BindableProperty RideHistoryEventsProperty = BindableProperty.Create(
        nameof(RideHistoryEvents),
        typeof(IList<RideHistoryEvent>),
        typeof(RideSummaryEventItemsComponent)
        );

    public IList<RideHistoryEvent> RideHistoryEvents
    {
        get => (IList<RideHistoryEvent>)GetValue(RideHistoryEventsProperty);
        set => SetValue(RideHistoryEventsProperty, value);
    }
    public RideSummaryEventItemsComponent()
	{
		// Builds the elements declared in the matching XAML.
		InitializeComponent();
	}
}
