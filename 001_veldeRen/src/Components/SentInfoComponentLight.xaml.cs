/*
 * A view that lets a parent set or bind a SentModel through a bindable property; the constructor
 * loads the view's XAML layout.
 */
using veldeRen.Domain.Models.Backend.SENT;

namespace veldeRen.Components;

[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
public partial class SentInfoComponentLight : ContentView
{
    public static readonly BindableProperty SentModelProperty = BindableProperty.Create(nameof(SentModel), typeof(SentModel), typeof(SentInfoComponentLight));
    public SentModel SentModel
    {
        // Returns null until a model is set, because no default value is registered.
        get { return (SentModel)GetValue(SentModelProperty); }
        set { SetValue(SentModelProperty, value); }
    }
    public SentInfoComponentLight()
    {
        InitializeComponent();
    }
}
