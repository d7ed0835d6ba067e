/*
 * Shows one jump-list index character and switches its colors when selected. An Index change
 * writes the character into the label. An IsSelected change paints the border with the focus color
 * and makes the text white, or restores a transparent border and primary text color. Both handlers
 * ignore values that are not of the expected type.
 */
using Components.MAUI.Constants;
using Colors = Microsoft.Maui.Graphics.Colors;

namespace Components.MAUI.JumpListIndexer;

public partial class IndexView : ContentView
{
    #region Controls

    /// <summary>
    /// No default value is given, so the label keeps its markup text until Index is first set.
    /// </summary>
    public static readonly BindableProperty IndexProperty =
        BindableProperty.Create(
            nameof(Index),
            typeof(char?),
            typeof(IndexView),
            propertyChanged: OnIndexPropertyChanged,
            defaultBindingMode: BindingMode.TwoWay
        );

    public char Index
    {
        get => (char)GetValue(IndexProperty);
        set => SetValue(IndexProperty, value);
    }

    /// <summary>
    /// The default false does not run the change handler, so unselected colors at start come from
    /// the markup.
    /// </summary>
    public static readonly BindableProperty IsSelectedProperty =
        BindableProperty.Create(
            nameof(IsSelected),
            typeof(bool),
            typeof(IndexView),
            propertyChanged: OnIsSelectedPropertyChanged,
            defaultBindingMode: BindingMode.TwoWay,
            defaultValue: false
        );

    public bool IsSelected
    {
        get => (bool)GetValue(IsSelectedProperty);
        set => SetValue(IsSelectedProperty, value);
    }

    #endregion

    public IndexView()
    {
        InitializeComponent();
    }

    private static void OnIndexPropertyChanged(BindableObject bindable, object _, object newValue)
    {
        // The pattern checks skip nulls and values of other types without throwing.
        if (bindable is not IndexView control || newValue is not char Index)
            return;

        control.IndexLabel.Text = Index.ToString();
    }

    private static void OnIsSelectedPropertyChanged(BindableObject bindable, object _, object newValue)
    {
        if (bindable is not IndexView control || newValue is not bool isSelected)
            return;

        // Background and text colors switch together so the character stays readable on the focus
        // color.
        control.IndexBorder.BackgroundColor = isSelected ? ColorsConstants.FocusColor : Colors.Transparent;
        control.IndexLabel.TextColor = isSelected ? Colors.White : ColorsConstants.PrimaryTextColor;
    }
}
