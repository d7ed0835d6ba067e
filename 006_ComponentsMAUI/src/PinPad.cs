/*
 * PIN entry control. The constructor builds a grid of ten digit keys that share one command, plus
 * a delete key. AddDigit and DeleteDigit edit Pin. Every change to Pin, made here or through the
 * two-way binding, goes through the property callback into ShowEnteredDigits, which redraws the
 * row of dots. The error label and the key grid are shown or hidden through their own bindable
 * properties.
 */
using System.Windows.Input;
using Components.MAUI.Constants;

namespace Components.MAUI;

/// <summary>
/// Digit pad for a PIN: each key adds its digit to <see cref="Pin"/> in the order pressed, the delete key takes
/// the last one off, and <see cref="PinSubmitCommand"/> runs when the PIN reaches its full length.
/// Setting <see cref="Pin"/> to an empty string clears the pad.
/// </summary>
public class PinPad : ContentView
{
    private const int PinLength = 4;

    /// <summary>
    /// TwoWay lets digits typed on the pad reach the bound view model. The callback ignores the
    /// values and reads Pin again, so the dots follow any new value.
    /// </summary>
    public static readonly BindableProperty PinProperty = BindableProperty.Create(nameof(Pin), typeof(string), typeof(PinPad), null, BindingMode.TwoWay,
        propertyChanged: (b, _, _) => ((PinPad)b).ShowEnteredDigits());

    public static readonly BindableProperty PinSubmitCommandProperty = BindableProperty.Create(nameof(PinSubmitCommand), typeof(ICommand), typeof(PinPad));

    public static readonly BindableProperty ErrorTextProperty = BindableProperty.Create(nameof(ErrorText), typeof(string), typeof(PinPad),
        propertyChanged: (b, _, n) => ((PinPad)b)._errorLabel.Text = n as string);

    public static readonly BindableProperty IsErrorTextVisibleProperty = BindableProperty.Create(nameof(IsErrorTextVisible), typeof(bool), typeof(PinPad), false,
        propertyChanged: (b, _, n) => ((PinPad)b)._errorLabel.IsVisible = (bool)n);

    public static readonly BindableProperty IsPinPadVisibleProperty = BindableProperty.Create(nameof(IsPinPadVisible), typeof(bool), typeof(PinPad), true,
        propertyChanged: (b, _, n) => ((PinPad)b)._keys.IsVisible = (bool)n);

    private readonly Label _digitsLabel = new() { HorizontalTextAlignment = TextAlignment.Center, FontSize = 24 };
    private readonly Label _errorLabel = new() { HorizontalTextAlignment = TextAlignment.Center, IsVisible = false, TextColor = ColorsConstants.ErrorColor };
    private readonly Grid _keys = new() { ColumnDefinitions = new ColumnDefinitionCollection(new(), new(), new()), RowSpacing = 8, ColumnSpacing = 8 };

    public PinPad()
    {
        // One command serves all ten keys. Each key passes its own digit as the CommandParameter.
        var digitCommand = new Command<string>(AddDigit);
        for (var i = 0; i < 10; i++)
        {
            // i from 0 to 8 gives digits 1 to 9. i = 9 gives (9 + 1) % 10 = 0.
            var digit = (i + 1) % 10;
            // 1-9 in three rows, 0 in the middle of the fourth
            var key = new Button { Text = digit.ToString(Settings.Settings.Culture), Command = digitCommand, CommandParameter = digit.ToString(Settings.Settings.Culture) };
            // Grid.Add takes a column and then a row. Digit 5 goes to column (5 - 1) % 3 = 1, row
            // (5 - 1) / 3 = 1. Digit 0 goes to column 1, row 3.
            _keys.Add(key, digit == 0 ? 1 : (digit - 1) % 3, digit == 0 ? 3 : (digit - 1) / 3);
        }
        var deleteKey = new Button { Text = "⌫", Command = new Command(DeleteDigit) };
        // Column 2 of row 3 puts the delete key to the right of 0.
        _keys.Add(deleteKey, 2, 3);

        Content = new VerticalStackLayout { Spacing = 16, Children = { _digitsLabel, _errorLabel, _keys } };
        // Draws four hollow dots at once, since Pin starts null and the callback has not run yet.
        ShowEnteredDigits();
    }

    public string? Pin
    {
        get => (string?)GetValue(PinProperty);
        set => SetValue(PinProperty, value);
    }

    public ICommand? PinSubmitCommand
    {
        get => (ICommand?)GetValue(PinSubmitCommandProperty);
        set => SetValue(PinSubmitCommandProperty, value);
    }

    public string? ErrorText
    {
        get => (string?)GetValue(ErrorTextProperty);
        set => SetValue(ErrorTextProperty, value);
    }

    public bool IsErrorTextVisible
    {
        get => (bool)GetValue(IsErrorTextVisibleProperty);
        set => SetValue(IsErrorTextVisibleProperty, value);
    }

    public bool IsPinPadVisible
    {
        get => (bool)GetValue(IsPinPadVisibleProperty);
        set => SetValue(IsPinPadVisibleProperty, value);
    }

    private void AddDigit(string digit)
    {
        var pin = Pin ?? string.Empty;
        // Once four digits are entered, further key presses are ignored until a digit is deleted
        // or Pin is reset.
        if (pin.Length >= PinLength)
        {
            return;
        }
        Pin = pin + digit;
        // Submits only on the press that brings the length to exactly 4, and only if the command
        // allows it. For example, "123" plus "4" gives "1234" and runs the command with no
        // parameter.
        if (Pin?.Length == PinLength && (PinSubmitCommand?.CanExecute(null) ?? false))
        {
            PinSubmitCommand.Execute(null);
        }
    }

    private void DeleteDigit()
    {
        if (!string.IsNullOrEmpty(Pin))
        {
            // Drops the last character: "123" becomes "12". Nothing happens for null or "".
            Pin = Pin[..^1];
        }
    }

    /// <summary>One dot per place: filled for an entered digit, hollow for one still to come.</summary>
    private void ShowEnteredDigits()
    {
        // The cap keeps the count within 0 to 4 if a longer PIN is bound in. "123456" shows four
        // filled dots, and null shows four hollow ones.
        var entered = Math.Min(Pin?.Length ?? 0, PinLength);
        _digitsLabel.Text = new string('●', entered) + new string('○', PinLength - entered);
    }
}
