/*
 * A reusable view that shows one ride history entry, taking its data through a one-way bindable
 * property.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Domain.Models.RideHistory;

namespace veldeRen.Components;

[ExcludeFromCodeCoverage]
public partial class RideHistoryItemComponent : ContentView
{
    /// <summary>
    /// Registered as "RideHistoryModel". Until a binding supplies a value, this property returns a
    /// default RideHistoryModel.
    /// </summary>
    public static readonly BindableProperty RideHistoryProperty =
        BindableProperty.Create("RideHistoryModel",
            typeof(RideHistoryModel),
            typeof(RideHistoryItemComponent),
            new RideHistoryModel(),
            BindingMode.OneWay);

    public RideHistoryModel RideHistory
    {
        get => (RideHistoryModel)GetValue(RideHistoryProperty);
        set => SetValue(RideHistoryProperty, value);
    }

    public RideHistoryItemComponent()
    {
        // Builds the child views declared in the XAML.
        InitializeComponent();
    }
}
