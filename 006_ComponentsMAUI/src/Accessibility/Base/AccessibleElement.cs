/*
 * Content view that runs a bound command on tap and reapplies a platform accessibility role
 * whenever any of its properties changes. Subclasses pick the role through the constructor, which
 * wires both the tap handler and the property-change handler. Each instance creates its own
 * AccessibilityService. IsDisabled, IgnoreSemanticSet and ForceFocusable default to false.
 */
using System.Windows.Input;
using Components.MAUI.Platforms.Android.Services;
using Components.MAUI.Services.Interfaces;
using Components.MAUI.Controls.Containers;
using Microsoft.Maui.Controls;

namespace Components.MAUI.Accessibility.Base;

public class AccessibleElement : AccessibleContentView
{
    public static readonly BindableProperty CommandProperty =
        BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(AccessibleElement));

    public static readonly BindableProperty CommandParameterProperty =
        BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(AccessibleElement));

    public static readonly BindableProperty IgnoreSemanticSetProperty =
        BindableProperty.Create(nameof(IgnoreSemanticSet), typeof(bool), typeof(AccessibleElement), false, BindingMode.OneWay);

    public static readonly BindableProperty ForceFocusableProperty =
        BindableProperty.Create(nameof(ForceFocusable), typeof(bool), typeof(AccessibleElement), false, BindingMode.OneWay);

    public static readonly BindableProperty IsDisabledProperty =
        BindableProperty.Create(nameof(IsDisabled), typeof(bool), typeof(AccessibleElement), false, BindingMode.OneWay);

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

    public bool IsDisabled
    {
        get => (bool)GetValue(IsDisabledProperty);
        set => SetValue(IsDisabledProperty, value);
    }

    public bool IgnoreSemanticSet
    {
        get => (bool)GetValue(IgnoreSemanticSetProperty);
        set => SetValue(IgnoreSemanticSetProperty, value);
    }

    public bool ForceFocusable
    {
        get => (bool)GetValue(ForceFocusableProperty);
        set => SetValue(ForceFocusableProperty, value);
    }

    protected AccessibleElement(Role role = Role.Default) : base(Role.Default)
    {
        // A tap runs Command with CommandParameter only when IsDisabled is false and CanExecute
        // returns true. A null Command does nothing.
        GestureRecognizers.Add(new TapGestureRecognizer()
        {
            Command = new Command(() =>
            {
                if (IsDisabled)
                    return;

                if (Command?.CanExecute(CommandParameter) ?? false)
                    Command.Execute(CommandParameter);
            })
        });

        IAccessibilityService accessibilityService = null;

        accessibilityService = new AccessibilityService();

        // Any property change, including one unrelated to accessibility, triggers SetSemantics.
        // This keeps the platform role in step with later changes to IgnoreSemanticSet and
        // ForceFocusable.
        PropertyChanged += (_, _) =>
        {
            SetSemantics();
        };

        void SetSemantics()
        {
            // Role.Default means the service is never called for this element.
            if (role == Role.Default)
                return;

            // Passes the role captured from the constructor together with the flag values current
            // at the time of the change.
            accessibilityService.SetControlType(this, role, IgnoreSemanticSet, ForceFocusable);
        }
    }
}
