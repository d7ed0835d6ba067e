/*
 * Wraps an inner TextButton and a badge view, exposing Text, BadgeText, Command and
 * CommandParameter as bindable properties that are pushed down to the inner controls. Text and
 * Command flow through bindings set up in the constructor, while CommandParameter and BadgeText
 * are copied by change callbacks. Each Text or BadgeText change rebuilds the accessibility
 * description from both values.
 */
using System.Windows.Input;
using Components.MAUI.Accessibility;
using Components.MAUI.Accessibility.Base;
using Components.MAUI.Extensions;
using Components.MAUI.Helpers;

namespace Components.MAUI;

public partial class BadgeButton : ButtonElement
{
    public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(BadgeButton), default(string?), BindingMode.TwoWay, propertyChanged: TextPropertyChanged);
    public static readonly BindableProperty BadgeTextProperty = BindableProperty.Create(nameof(BadgeText), typeof(string), typeof(BadgeButton), default(string?), BindingMode.TwoWay, propertyChanged: BadgeTextPropertyChanged);
    public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(BadgeButton), default(ICommand), BindingMode.TwoWay);
    public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameterProperty), typeof(object), typeof(BadgeButton), default(ICommand), BindingMode.TwoWay, propertyChanged: CommandParameterPropertyChanged);

    public string BadgeText
    {
        get => (string)GetValue(BadgeTextProperty);
        set => SetValue(BadgeTextProperty, value);
    }

    /// <summary>
    /// Hides the base Text so that bindings and setters reach this property, which the constructor
    /// binds onto the inner button.
    /// </summary>
    public new string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    public new ICommand Command
    {
        get => (ICommand)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }

    public new object CommandParameter
    {
        get => GetValue(CommandParameterProperty);
        set => SetValue(CommandParameterProperty, value);
    }

    public BadgeButton()
	{
		InitializeComponent();

        TextButton.SetBinding(Button.TextProperty, new Binding(nameof(Text), source: this));
        // The element's accessible command mirrors the inner button's command, which the next line
        // binds from this control, so both end up following Command.
        SetBinding(AccessibleElement.CommandProperty, new Binding(nameof(Command), source: TextButton));
        TextButton.SetBinding(Button.CommandProperty, new Binding(nameof(Command), source: this));

        // Both values are usually still unset here, so this first description is just a space
        // until a text or badge change rebuilds it.
        SemanticHelper.SetDescription(this, $"{Text} {BadgeText}");
    }

    /// <summary>
    /// Rebuilds the description as text, space, badge. For example, "Inbox" and "3" give "Inbox 3",
    /// and a null badge gives "Inbox ".
    /// </summary>
    private static void TextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is BadgeButton badgeButton)
            SemanticHelper.SetDescription(badgeButton, $"{badgeButton.Text} {badgeButton.BadgeText}");
    }

    private static void CommandParameterPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        // If the inner button does not exist yet, the parameter is not forwarded to it or to the
        // accessible element.
        if (bindable is BadgeButton badgeButton && badgeButton.TextButton is not null)
        {
            badgeButton.TextButton.CommandParameter = newValue;
            badgeButton.SetValue(AccessibleElement.CommandParameterProperty, newValue);
        }
    }

    public static void BadgeTextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is not BadgeButton badgeButton || badgeButton.BadgeView is null)
            return;

        badgeButton.BadgeLabel?.FormatAsBadgeText(newValue as string);
        // The badge shows only for non-empty text. For example, "3" shows it, while null or ""
        // hides it.
        badgeButton.BadgeView.IsVisible = !string.IsNullOrEmpty(newValue as string);
        SemanticHelper.SetDescription(badgeButton, $"{badgeButton.Text} {badgeButton.BadgeText}");
    }
}
