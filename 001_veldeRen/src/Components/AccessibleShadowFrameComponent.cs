/*
 * Wraps the caller's ComponentContent in a ShadowFrame and turns a tap anywhere on the component
 * into Command run with CommandParameter.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using Components.MAUI;
using veldeRen.Components.Base;

namespace veldeRen.Components;

/// <summary>
/// A tappable card: the component content shown in a shadow frame, running Command with
/// CommandParameter on a tap.
/// </summary>
[ExcludeFromCodeCoverage]
public class AccessibleShadowFrameComponent : ComponentBase
{
    public static readonly BindableProperty CommandProperty =
        BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(AccessibleShadowFrameComponent));

    public static readonly BindableProperty CommandParameterProperty =
        BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(AccessibleShadowFrameComponent));

    private readonly ShadowFrame _frame = new();

    public AccessibleShadowFrameComponent()
    {
        // The frame is the component's fixed content. The caller's content goes inside it and is
        // copied over in OnPropertyChanged.
        Content = _frame;

        var tap = new TapGestureRecognizer();
        // The recognizer binds to this component, so a tap always uses the current Command and
        // CommandParameter.
        tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(nameof(Command), source: this));
        tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding(nameof(CommandParameter), source: this));
        GestureRecognizers.Add(tap);
    }

    public ICommand Command
    {
        get => (ICommand)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }

    public object CommandParameter
    {
        get => GetValue(CommandParameterProperty);
        set => SetValue(CommandParameterProperty, value);
    }

    protected override void OnPropertyChanged(string propertyName = null)
    {
        base.OnPropertyChanged(propertyName);

        // Only a change of ComponentContent is copied into the frame. Other property changes leave
        // the frame alone.
        if (propertyName == ComponentContentProperty.PropertyName)
        {
            _frame.Content = ComponentContent;
        }
    }
}
