using veldeRen.Converters;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Components;

[ExcludeFromCodeCoverage]
public partial class RideHistoryDetailsComponent : ContentView
{
    public RideHistoryDetailsComponent()
    {
        // Builds the XAML tree, whose bindings all read this view's own properties.
        InitializeComponent();
    }
}
