/*
 * Wraps a numeric Entry in a Border and exposes the entry's text, placeholder, placeholder colour
 * and enabled state as bindable properties, which the entry binds back to this view. InputValue is
 * two-way, so typing updates InputValue and anything bound to it, and setting InputValue from code
 * updates the entry. IsError swaps the border's style, and each change to AllowedCharacters
 * rebuilds the entry's input behavior.
 */
using Components.MAUI.Behaviors;
using Components.MAUI.Constants;
using Components.MAUI.Providers;

namespace Components.MAUI;

/// <summary>
/// One amount field of <see cref="AmountIntervalInput"/>: a numeric entry in a border that turns red on error;
/// typing keeps to the allowed characters and one decimal separator.
/// </summary>
public class AmountInput : ContentView
{
    /// <summary>
    /// Two-way by default, so a page binding needs no explicit mode to receive typed text. The
    /// value is the raw entry text, not a parsed number.
    /// </summary>
    public static readonly BindableProperty InputValueProperty = BindableProperty.Create(nameof(InputValue), typeof(string), typeof(AmountInput), default(string), BindingMode.TwoWay);
    public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(AmountInput));
    public static readonly BindableProperty PlaceholderColorProperty = BindableProperty.Create(nameof(PlaceholderColor), typeof(Color), typeof(AmountInput), ColorsConstants.GrayColor);
    public static readonly BindableProperty ControlIsEnabledProperty = BindableProperty.Create(nameof(ControlIsEnabled), typeof(bool), typeof(AmountInput), true);
    /// <summary>
    /// A new character set replaces the attached behavior instead of changing it; see
    /// SetSeparatorBehavior.
    /// </summary>
    public static readonly BindableProperty AllowedCharactersProperty = BindableProperty.Create(nameof(AllowedCharacters), typeof(string), typeof(AmountInput),
        CommonConstants.KeyboardCharactersDigitsWithSeparator, propertyChanged: (b, _, n) => ((AmountInput)b).SetSeparatorBehavior((string)n));
    /// <summary>
    /// Runs only when the value changes, so the initial false leaves the Border style from the
    /// constructor in place.
    /// </summary>
    public static readonly BindableProperty IsErrorProperty = BindableProperty.Create(nameof(IsError), typeof(bool), typeof(AmountInput), false,
        propertyChanged: (b, _, n) => ((AmountInput)b)._border.Style = (bool)n ? StylesProvider.BorderErrored : StylesProvider.Border);
    public static readonly BindableProperty SemanticDescriptionProperty = BindableProperty.Create(nameof(SemanticDescription), typeof(string), typeof(AmountInput),
        propertyChanged: (b, _, n) => SemanticProperties.SetDescription(((AmountInput)b)._entry, (string)n));

    private readonly Entry _entry = new() { Keyboard = Keyboard.Numeric };
    private readonly Border _border;
    private CultureInfoSeparatorBehavior? _separatorBehavior;

    public AmountInput()
    {
        _entry.SetBinding(Entry.TextProperty, new Binding(nameof(InputValue), BindingMode.TwoWay, source: this));
        _entry.SetBinding(Entry.PlaceholderProperty, new Binding(nameof(Placeholder), source: this));
        _entry.SetBinding(Entry.PlaceholderColorProperty, new Binding(nameof(PlaceholderColor), source: this));
        _entry.SetBinding(IsEnabledProperty, new Binding(nameof(ControlIsEnabled), source: this));
        _border = new Border { Style = StylesProvider.Border, Content = _entry };
        // propertyChanged does not run for a default value, so the behavior for the default
        // character set must be attached here. Otherwise the entry would have no separator
        // behavior until AllowedCharacters is set.
        SetSeparatorBehavior(AllowedCharacters);
        Content = _border;
    }

    public string InputValue { get => (string)GetValue(InputValueProperty); set => SetValue(InputValueProperty, value); }
    public string Placeholder { get => (string)GetValue(PlaceholderProperty); set => SetValue(PlaceholderProperty, value); }
    public Color PlaceholderColor { get => (Color)GetValue(PlaceholderColorProperty); set => SetValue(PlaceholderColorProperty, value); }
    public bool ControlIsEnabled { get => (bool)GetValue(ControlIsEnabledProperty); set => SetValue(ControlIsEnabledProperty, value); }
    public string AllowedCharacters { get => (string)GetValue(AllowedCharactersProperty); set => SetValue(AllowedCharactersProperty, value); }
    public bool IsError { get => (bool)GetValue(IsErrorProperty); set => SetValue(IsErrorProperty, value); }
    public string SemanticDescription { get => (string)GetValue(SemanticDescriptionProperty); set => SetValue(SemanticDescriptionProperty, value); }

    /// <summary>
    /// Removes and disposes the previous behavior before adding the new one, so at most one of
    /// these behaviors is attached at a time. On the first call the field is null and only the add
    /// runs.
    /// </summary>
    private void SetSeparatorBehavior(string allowedCharacters)
    {
        if (_separatorBehavior != null)
        {
            _entry.Behaviors.Remove(_separatorBehavior);
            _separatorBehavior.Dispose();
        }
        _separatorBehavior = new CultureInfoSeparatorBehavior(allowedCharacters);
        _entry.Behaviors.Add(_separatorBehavior);
    }
}
