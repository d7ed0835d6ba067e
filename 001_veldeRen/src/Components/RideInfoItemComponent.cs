/*
 * Stacks two labels bound to this component's own properties, so a parent sets Label and InfoValue
 * directly and not through a BindingContext.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Components;

/// <summary>
/// One described value: a small uppercase caption with the value below it.
/// </summary>
[ExcludeFromCodeCoverage]
public class RideInfoItemComponent : ContentView
{
    public static readonly BindableProperty LabelProperty = BindableProperty.Create(
        nameof(Label), typeof(string), typeof(RideInfoItemComponent), null);

    public static readonly BindableProperty InfoValueProperty = BindableProperty.Create(
        nameof(InfoValue), typeof(string), typeof(RideInfoItemComponent), null);

    public string Label
    {
        get => (string)GetValue(LabelProperty);
        set => SetValue(LabelProperty, value);
    }

    public string InfoValue
    {
        get => (string)GetValue(InfoValueProperty);
        set => SetValue(InfoValueProperty, value);
    }

    public RideInfoItemComponent()
    {
        // The control type is fully qualified because the property named Label hides it inside
        // this class. The uppercase transform changes only how the caption is displayed.
        var caption = new Microsoft.Maui.Controls.Label { TextTransform = TextTransform.Uppercase };
        // The binding's source is the component itself, so a change of BindingContext doesn't
        // redirect it.
        caption.SetBinding(Microsoft.Maui.Controls.Label.TextProperty, new Binding(nameof(Label), source: this));

        var value = new Microsoft.Maui.Controls.Label();
        value.SetBinding(Microsoft.Maui.Controls.Label.TextProperty, new Binding(nameof(InfoValue), source: this));

        Content = new VerticalStackLayout { Spacing = 4d, Children = { caption, value } };
    }
}
