/*
 * Lays out a row of image radio buttons, one equal-width grid column per item, and keeps a string
 * SelectedValue in step with which button is selected. Assigning ItemsSource wipes the grid and
 * the internal button list, then rebuilds them from an ObservableCollection of items. When a
 * button becomes checked, its handler writes that button's Value into SelectedValue.
 * SelectedValue's change handler then sets IsSelected on every button by comparing values, so a
 * value bound from outside selects the matching button the same way. SelectionMode is copied into
 * each button only while building, so later changes do not reach existing buttons.
 */
using System.Collections;
using System.Collections.ObjectModel;
using Components.MAUI.Model.ImageRadioButtons;

namespace Components.MAUI.ImageRadioButtons;

public partial class ImageRadioButtons
{
    #region Properties

    public static readonly BindableProperty ItemsSourceProperty =
        BindableProperty.Create(
            nameof(ItemsSource),
            typeof(IEnumerable),
            typeof(ImageRadioButtons),
            propertyChanged: ItemsSourcePropertyChanged
            );

    public IEnumerable ItemsSource
    {
        get => (IEnumerable)GetValue(ItemsSourceProperty);
        set => SetValue(ItemsSourceProperty, value);
    }

    public static readonly BindableProperty SelectedValueProperty =
        BindableProperty.Create(
            nameof(SelectedValue),
            typeof(string),
            typeof(ImageRadioButtons),
            propertyChanged: SelectedValuePropertyChanged,
            defaultBindingMode: BindingMode.TwoWay
            );

    public string? SelectedValue
    {
        get => (string)GetValue(SelectedValueProperty);
        set => SetValue(SelectedValueProperty, value);
    }

    public static readonly BindableProperty SelectionModeProperty =
        BindableProperty.Create(
            nameof(SelectionMode),
            typeof(SelectionMode),
            typeof(ImageRadioButtons),
            SelectionMode.None
            );

    public SelectionMode SelectionMode
    {
        get => (SelectionMode)GetValue(SelectionModeProperty);
        set => SetValue(SelectionModeProperty, value);
    }

    #endregion

    /// <summary>
    /// Buttons in item order; both selection handlers search this list, so it must stay aligned
    /// with the grid's children.
    /// </summary>
    private readonly List<ImageRadioButton> _imageRadioButtons = new();

    public ImageRadioButtons()
    {
        InitializeComponent();
    }

    private static void ItemsSourcePropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var control = (ImageRadioButtons)bindable;;

        // A null source returns early and leaves the previously built buttons in place.
        if (newValue == null)
            return;

        // Other collection types throw here, even though the property type accepts any
        // IEnumerable.
        if (newValue is not ObservableCollection<ImageRadioButtonItem> items)
            throw new ArgumentException($"{nameof(ItemsSource)} must be ObservableCollection<{nameof(ImageRadioButtonItem)}>. You can use {nameof(ImageRadioButtonsItemsBuilder)}.{nameof(ImageRadioButtonsItemsBuilder.BuildList)} method to create it.");

        // Columns, children and the list are all cleared together so rebuilt column indexes start
        // again at zero.
        control.RadiobuttonsGrid.ColumnDefinitions.Clear();
        control.RadiobuttonsGrid.Children.Clear();
        control._imageRadioButtons.Clear();

        BuildRadiobuttons(items, control);
    }

    private static void BuildRadiobuttons(ObservableCollection<ImageRadioButtonItem> items, ImageRadioButtons control)
    {
        for (var i = 0; i < items.Count; i++)
        {
            control.RadiobuttonsGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = GridLength.Star
            });
            
            var imageRadioButton = new ImageRadioButton
            {
                ImageSource = items[i].ImageSource,
                Title = items[i].Title,
                Value = items[i].Value,
                SelectionMode = control.SelectionMode
            };

            control._imageRadioButtons.Add(imageRadioButton);
            
            imageRadioButton.CheckedChanged += (sender, args) =>
            {
                // Only a transition to checked acts; unchecking is ignored, and deselection
                // happens through SelectedValue below.
                if (!args.Value) return;

                // Looks up by Value, not by reference, so if two items share a Value the first
                // matching button is the one marked selected.
                var temp = control._imageRadioButtons.Find(x => x.Value == (sender as ImageRadioButton)?.Value);

                temp!.IsSelected = true;
                // Setting SelectedValue runs SelectedValuePropertyChanged, which clears IsSelected
                // on every button with a different Value.
                control.SelectedValue = temp.Value;
            };

            // Column i matches the star column added for item i, so the third item lands in column
            // 2.
            Grid.SetColumn(imageRadioButton, i);

            control.RadiobuttonsGrid.Children.Add(imageRadioButton);
        }
    }

    private static void SelectedValuePropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var control = (ImageRadioButtons)bindable;

        // Plain string equality: with buttons "a" and "b", a new value of "b" selects only the
        // second, and an unmatched value or null deselects all buttons with non-null Values.
        control._imageRadioButtons.ForEach(x => x.IsSelected = x.Value == (string)newValue);
    }
        
}
