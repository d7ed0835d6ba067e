/*
 * Gives derived content views a bindable ComponentContent property that holds a child View, which
 * can be assigned only during object initialization and is stored through the bindable property
 * system.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Components.Base;

[ExcludeFromCodeCoverage]
public abstract class ComponentBase : ContentView
{
    public static readonly BindableProperty ComponentContentProperty =
        BindableProperty.Create(
            nameof(ComponentContent),
            typeof(View),
            typeof(AccessibleShadowFrameComponent));

    public View ComponentContent
    {
        get => (View)GetValue(ComponentContentProperty);
        init => SetValue(ComponentContentProperty, value);
    }
}
