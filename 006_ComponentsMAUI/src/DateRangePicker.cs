/*
 * Places a "from" picker, a dash and a "to" picker in a grid and syncs each picker with its
 * bindable date in both directions. TextColor and TextFontSize are applied to all three children,
 * so the range looks like one control.
 */
using Components.MAUI.Controls;

namespace Components.MAUI;

/// <summary>Two date pickers, "from" and "to", bound to <see cref="DateFromValue"/> and <see cref="DateToValue"/>.</summary>
public class DateRangePicker : ContentView
{
    /// <summary>
    /// The default is the date on which the type was first used, because DateTime.Today is read
    /// once here and stored.
    /// </summary>
    public static readonly BindableProperty DateFromValueProperty = BindableProperty.Create(nameof(DateFromValue), typeof(DateTime), typeof(DateRangePicker), DateTime.Today, BindingMode.TwoWay,
        propertyChanged: (b, _, n) => ((DateRangePicker)b)._from.Date = (DateTime)n);

    public static readonly BindableProperty DateToValueProperty = BindableProperty.Create(nameof(DateToValue), typeof(DateTime), typeof(DateRangePicker), DateTime.Today, BindingMode.TwoWay,
        propertyChanged: (b, _, n) => ((DateRangePicker)b)._to.Date = (DateTime)n);

    public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(DateRangePicker),
        propertyChanged: (b, _, n) =>
        {
            var picker = (DateRangePicker)b;
            // A null colour, or any value that is not a Color, sets null on all three children.
            picker._from.TextColor = picker._to.TextColor = picker._separator.TextColor = n as Color;
        });

    public static readonly BindableProperty TextFontSizeProperty = BindableProperty.Create(nameof(TextFontSize), typeof(double), typeof(DateRangePicker), 14d,
        propertyChanged: (b, _, n) =>
        {
            var picker = (DateRangePicker)b;
            picker._from.FontSize = picker._to.FontSize = picker._separator.FontSize = (double)n;
        });

    private readonly NoUnderlineDatePicker _from = new();
    private readonly NoUnderlineDatePicker _to = new();
    private readonly Label _separator = new() { Text = "-", VerticalOptions = LayoutOptions.Center };

    public DateRangePicker()
    {
        // A picked date is written back to the bindable property. Its propertyChanged then sets
        // the same date on the picker, which raises no change, so there is no loop. Null dates are
        // skipped and leave the value as it was.
        _from.DateSelected += (_, e) => { if (e.NewDate is DateTime date) DateFromValue = date; };
        _to.DateSelected += (_, e) => { if (e.NewDate is DateTime date) DateToValue = date; };

        // The two Star columns split the leftover width equally between the pickers, with the dash
        // in an Auto column between them.
        var grid = new Grid
        {
            ColumnDefinitions = new ColumnDefinitionCollection(new(GridLength.Star), new(GridLength.Auto), new(GridLength.Star)),
            ColumnSpacing = 8
        };
        grid.Add(_from, 0);
        grid.Add(_separator, 1);
        grid.Add(_to, 2);
        Content = grid;
    }

    public DateTime DateFromValue
    {
        get => (DateTime)GetValue(DateFromValueProperty);
        set => SetValue(DateFromValueProperty, value);
    }

    public DateTime DateToValue
    {
        get => (DateTime)GetValue(DateToValueProperty);
        set => SetValue(DateToValueProperty, value);
    }

    public Color? TextColor
    {
        get => (Color?)GetValue(TextColorProperty);
        set => SetValue(TextColorProperty, value);
    }

    public double TextFontSize
    {
        get => (double)GetValue(TextFontSizeProperty);
        set => SetValue(TextFontSizeProperty, value);
    }
}
