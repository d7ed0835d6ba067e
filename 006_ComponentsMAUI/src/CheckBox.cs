/*
 * Pairs a platform check box with a stack of two labels and keeps IsChecked in step with the inner
 * box in both directions. The propertyChanged callbacks push Title and AdditionalDescription into
 * the labels, and the description label is hidden when its text is empty.
 */
namespace Components.MAUI;

/// <summary>A check box with a title and an optional additional description beside it; tapping the text toggles it too.</summary>
public class CheckBox : ContentView
{
    /// <summary>
    /// Setting IsChecked pushes the value into the inner box. When the inner box then raises
    /// CheckedChanged, its handler sets IsChecked to the same value. That raises no further change,
    /// so the loop stops after one round.
    /// </summary>
    public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(CheckBox), false, BindingMode.TwoWay,
        propertyChanged: (b, _, n) => ((CheckBox)b)._checkBox.IsChecked = (bool)n);

    public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(CheckBox),
        propertyChanged: (b, _, n) => ((CheckBox)b)._title.Text = n as string);

    public static readonly BindableProperty AdditionalDescriptionProperty = BindableProperty.Create(nameof(AdditionalDescription), typeof(string), typeof(CheckBox),
        propertyChanged: (b, _, n) =>
        {
            var checkBox = (CheckBox)b;
            checkBox._description.Text = n as string;
            // Hidden for null or empty text, so the empty label adds no height under the title.
            checkBox._description.IsVisible = !string.IsNullOrEmpty(n as string);
        });

    public static readonly BindableProperty LabelMarginProperty = BindableProperty.Create(nameof(LabelMargin), typeof(Thickness), typeof(CheckBox), default(Thickness),
        propertyChanged: (b, _, n) => ((CheckBox)b)._labels.Margin = (Thickness)n);

    public static readonly BindableProperty LabelHorizontalOptionsProperty = BindableProperty.Create(nameof(LabelHorizontalOptions), typeof(LayoutOptions), typeof(CheckBox), LayoutOptions.Fill,
        propertyChanged: (b, _, n) => ((CheckBox)b)._labels.HorizontalOptions = (LayoutOptions)n);

    private readonly Microsoft.Maui.Controls.CheckBox _checkBox = new() { VerticalOptions = LayoutOptions.Start };
    private readonly Label _title = new();
    private readonly Label _description = new() { IsVisible = false };
    private readonly VerticalStackLayout _labels = new();

    public CheckBox()
    {
        // A tap on the box itself copies the box's new state to the bindable property, so bindings
        // see it.
        _checkBox.CheckedChanged += (_, e) => IsChecked = e.Value;
        _labels.Children.Add(_title);
        _labels.Children.Add(_description);
        // A tap on the text toggles IsChecked, for example from false to true. The propertyChanged
        // callback then ticks the inner box.
        _labels.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => IsChecked = !IsChecked) });

        // The Auto column sizes to the box, and the Star column gives the labels all the remaining
        // width.
        var grid = new Grid { ColumnDefinitions = new ColumnDefinitionCollection(new(GridLength.Auto), new(GridLength.Star)) };
        grid.Add(_checkBox, 0);
        grid.Add(_labels, 1);
        Content = grid;
    }

    public bool IsChecked
    {
        get => (bool)GetValue(IsCheckedProperty);
        set => SetValue(IsCheckedProperty, value);
    }

    public string? Title
    {
        get => (string?)GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    public string? AdditionalDescription
    {
        get => (string?)GetValue(AdditionalDescriptionProperty);
        set => SetValue(AdditionalDescriptionProperty, value);
    }

    public Thickness LabelMargin
    {
        get => (Thickness)GetValue(LabelMarginProperty);
        set => SetValue(LabelMarginProperty, value);
    }

    public LayoutOptions LabelHorizontalOptions
    {
        get => (LayoutOptions)GetValue(LabelHorizontalOptionsProperty);
        set => SetValue(LabelHorizontalOptionsProperty, value);
    }
}
