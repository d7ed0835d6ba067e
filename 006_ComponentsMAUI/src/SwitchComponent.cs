/*
 * Builds a row in code alone: an optional icon, a title with a subtitle under it, and a Switch on
 * the right, in a three-column grid. Each bindable property pushes its new value into the matching
 * child view from its propertyChanged callback, and the children never read the properties back.
 * The switch state flows both ways. Setting Toggled moves the inner Switch through ShowToggled. A
 * user flip raises the Switch's Toggled event, which writes Toggled back and then runs Command.
 * The _showingToggled flag keeps the first path from setting off the second.
 */
using System.Windows.Input;

namespace Components.MAUI;

/// <summary>
/// A switch with a title, an optional subtitle and an optional icon on the left. <see cref="Toggled"/> holds
/// its state; <see cref="Command"/> runs after the user has flipped it (not when <see cref="Toggled"/> is set
/// from outside).
/// </summary>
public class SwitchComponent : ContentView
{
    public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(SwitchComponent),
        propertyChanged: (b, _, n) => ((SwitchComponent)b)._title.Text = n as string);

    public static readonly BindableProperty TitleColorProperty = BindableProperty.Create(nameof(TitleColor), typeof(Color), typeof(SwitchComponent),
        propertyChanged: (b, _, n) => ((SwitchComponent)b)._title.TextColor = n as Color);

    public static readonly BindableProperty SubTitleProperty = BindableProperty.Create(nameof(SubTitle), typeof(string), typeof(SwitchComponent),
        propertyChanged: (b, _, n) =>
        {
            var component = (SwitchComponent)b;
            component._subTitle.Text = n as string;
            // A null or empty subtitle hides the label, so it takes no space under the title.
            component._subTitle.IsVisible = !string.IsNullOrEmpty(n as string);
        });

    public static readonly BindableProperty SubTitleColorProperty = BindableProperty.Create(nameof(SubTitleColor), typeof(Color), typeof(SwitchComponent),
        propertyChanged: (b, _, n) => ((SwitchComponent)b)._subTitle.TextColor = n as Color);

    public static readonly BindableProperty LeftIconProperty = BindableProperty.Create(nameof(LeftIcon), typeof(ImageSource), typeof(SwitchComponent),
        propertyChanged: (b, _, n) =>
        {
            var component = (SwitchComponent)b;
            component._leftIcon.Source = n as ImageSource;
            // The image is shown only while a source is set; setting LeftIcon back to null hides
            // it again.
            component._leftIcon.IsVisible = n is not null;
        });

    /// <summary>
    /// TwoWay by default, so a binding gets back the value the user sets by flipping the switch
    /// (see OnSwitchToggled).
    /// </summary>
    public static readonly BindableProperty ToggledProperty = BindableProperty.Create(nameof(Toggled), typeof(bool), typeof(SwitchComponent), false, BindingMode.TwoWay,
        propertyChanged: (b, _, n) => ((SwitchComponent)b).ShowToggled((bool)n));

    public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(SwitchComponent));

    public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(SwitchComponent));

    private readonly Image _leftIcon = new() { WidthRequest = 24, HeightRequest = 24, IsVisible = false, VerticalOptions = LayoutOptions.Center };
    private readonly Label _title = new() { VerticalOptions = LayoutOptions.Center };
    private readonly Label _subTitle = new() { IsVisible = false };
    private readonly Switch _switch = new() { VerticalOptions = LayoutOptions.Center };
    /// <summary>
    /// True only while ShowToggled is assigning the inner switch, so OnSwitchToggled can tell that
    /// change from a user flip.
    /// </summary>
    private bool _showingToggled;

    public SwitchComponent()
    {
        // Every change to the inner switch arrives here, whether it comes from the user or from
        // ShowToggled.
        _switch.Toggled += OnSwitchToggled;

        var grid = new Grid
        {
            ColumnDefinitions = new ColumnDefinitionCollection(new(GridLength.Auto), new(GridLength.Star), new(GridLength.Auto)),
            ColumnSpacing = 12
        };
        grid.Add(_leftIcon, 0);
        grid.Add(new VerticalStackLayout { VerticalOptions = LayoutOptions.Center, Children = { _title, _subTitle } }, 1);
        grid.Add(_switch, 2);
        Content = grid;
    }

    public string? Title
    {
        get => (string?)GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    public Color? TitleColor
    {
        get => (Color?)GetValue(TitleColorProperty);
        set => SetValue(TitleColorProperty, value);
    }

    public string? SubTitle
    {
        get => (string?)GetValue(SubTitleProperty);
        set => SetValue(SubTitleProperty, value);
    }

    public Color? SubTitleColor
    {
        get => (Color?)GetValue(SubTitleColorProperty);
        set => SetValue(SubTitleColorProperty, value);
    }

    public ImageSource? LeftIcon
    {
        get => (ImageSource?)GetValue(LeftIconProperty);
        set => SetValue(LeftIconProperty, value);
    }

    public bool Toggled
    {
        get => (bool)GetValue(ToggledProperty);
        set => SetValue(ToggledProperty, value);
    }

    public ICommand? Command
    {
        get => (ICommand?)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }

    public object? CommandParameter
    {
        get => GetValue(CommandParameterProperty);
        set => SetValue(CommandParameterProperty, value);
    }

    private void ShowToggled(bool toggled)
    {
        // The Switch raises its Toggled event synchronously when IsToggled changes. Raising the
        // flag around the assignment makes OnSwitchToggled return early, so Command never runs for
        // a change made from outside.
        _showingToggled = true;
        _switch.IsToggled = toggled;
        _showingToggled = false;
    }

    private void OnSwitchToggled(object? sender, ToggledEventArgs e)
    {
        if (_showingToggled)
        {
            return;
        }
        // Writing Toggled calls ShowToggled again through the propertyChanged callback. The inner
        // switch already holds e.Value, so that assignment changes nothing and raises no second
        // event.
        Toggled = e.Value;
        // A null Command, or one whose CanExecute returns false, is skipped; the flip and the new
        // Toggled value still stand.
        if (Command?.CanExecute(CommandParameter) ?? false)
        {
            Command.Execute(CommandParameter);
        }
    }
}
