/*
 * Routing effect that defines a pair of attached bindable properties, a command and its parameter,
 * under the names Command and CommandParameter. Views attach them in markup, and code reads them
 * back through the static accessors. Each defaults to null.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using Microsoft.Maui.Controls;

namespace veldeRen.Effects;

[ExcludeFromCodeCoverage]
public class PressedEffect : RoutingEffect
{
    /// <summary>
    /// Attached ICommand property; GetCommand casts whatever value is stored back to ICommand.
    /// </summary>
    public static readonly BindableProperty CommandProperty =
        BindableProperty.CreateAttached("Command", typeof(ICommand), typeof(LongPressedEffect), null);

    public static ICommand GetCommand([NotNull] BindableObject view)
    {
        return (ICommand)view.GetValue(CommandProperty);
    }

    public static void SetCommand([NotNull] BindableObject view, ICommand value)
    {
        view.SetValue(CommandProperty, value);
    }

    /// <summary>
    /// Attached parameter value of any type, null unless a view sets it.
    /// </summary>
    public static readonly BindableProperty CommandParameterProperty =
        BindableProperty.CreateAttached("CommandParameter", typeof(object), typeof(LongPressedEffect), null);

    public static object GetCommandParameter([NotNull] BindableObject view)
    {
        return view.GetValue(CommandParameterProperty);
    }

    public static void SetCommandParameter([NotNull] BindableObject view, object value)
    {
        view.SetValue(CommandParameterProperty, value);
    }

    public PressedEffect()
    {
    }
}
