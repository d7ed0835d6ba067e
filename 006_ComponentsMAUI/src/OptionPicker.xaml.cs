/*
 * A composite picker built on Grid that wraps an inner picker, a border and an icon from its XAML,
 * and exposes bindable properties for items, selection, errors, label and disabled state. Most
 * properties push their values onto those children from propertyChanged callbacks registered in
 * the static constructor. A selection change runs SelectedItemChangedCommand, and losing focus
 * runs UnfocusedCommand. The inner picker's accessibility description is rebuilt from LabelText
 * and IsRequired at construction and whenever either changes.
 */
using Components.MAUI.Accessibility;
using Components.MAUI.Constants;
using Components.MAUI.Enums.Common;
using Components.MAUI.Extensions;
using Components.MAUI.Helpers;
using Components.MAUI.Providers;
using Components.MAUI.Settings;
using System.Collections;
using System.Windows.Input;

namespace Components.MAUI;

public partial class OptionPicker : Grid
{
    /// <summary>
    /// The property fields have no initializers. They are all assigned in the static constructor,
    /// which the runtime runs before any instance is created or any field is read.
    /// </summary>
    public static readonly BindableProperty ItemsSourceProperty;
    public static readonly BindableProperty TitleProperty;
    public static readonly BindableProperty SelectedItemProperty;
    public static readonly BindableProperty ItemDisplayBindingProperty;
    public static readonly BindableProperty SelectedItemChangedCommandProperty;
    public static readonly BindableProperty SelectedItemChangedCommandParameterProperty;
    public static readonly BindableProperty UnfocusedCommandProperty;
    public static readonly BindableProperty UnfocusedCommandParameterProperty;
    public static readonly BindableProperty IsErrorProperty;
    public static readonly BindableProperty ErrorTextStyleProperty;
    public static readonly BindableProperty ErrorTextProperty;
    public static readonly BindableProperty IsDisabledProperty;
    public static readonly BindableProperty IsRequiredProperty;
    public static readonly BindableProperty LabelTextProperty;
    public static readonly BindableProperty LabelStyleProperty;
    public static readonly BindableProperty IsLabelVisibleProperty;
    public static readonly BindableProperty LabelTextStyleProperty;

    /// <summary>
    /// Defaults to null because no default value is registered. The inner picker does not read this
    /// value anywhere in this code.
    /// </summary>
    public IList? ItemsSource
    {
        get => (IList)GetValue(ItemsSourceProperty);
        set => SetValue(ItemsSourceProperty, value);
    }

    public string Title
    {
        get => (string)GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    public object? SelectedItem
    {
        get => GetValue(SelectedItemProperty);
        // The command runs from the BindableProperty's propertyChanged handler, so it fires both
        // for assignments through this CLR property and for changes from the two-way binding.
        set
        {
            SetValue(SelectedItemProperty, value);
        }
    }

    public BindingBase? ItemDisplayBinding
    {
        get => (BindingBase)GetValue(ItemDisplayBindingProperty);
        // This setter applies the binding directly. A changed value also reaches
        // ApplyItemDisplayBinding through the propertyChanged callback, so assignments made with
        // SetValue are handled as well.
        set
        {
            SetValue(ItemDisplayBindingProperty, value);
            ApplyItemDisplayBinding(value);
        }
    }

    public ICommand? SelectedItemChangedCommand
    {
        get => GetValue(SelectedItemChangedCommandProperty) as ICommand;
        set => SetValue(SelectedItemChangedCommandProperty, value);
    }

    public object? SelectedItemChangedCommandParameter
    {
        get => GetValue(SelectedItemChangedCommandParameterProperty);
        set => SetValue(SelectedItemChangedCommandParameterProperty, value);
    }

    public ICommand? UnfocusedCommand
    {
        get => GetValue(UnfocusedCommandProperty) as ICommand;
        set => SetValue(UnfocusedCommandProperty, value);
    }

    public object? UnfocusedCommandParameter
    {
        get => GetValue(UnfocusedCommandParameterProperty);
        set => SetValue(UnfocusedCommandParameterProperty, value);
    }

    /// <summary>
    /// Defaults to false. The border only changes when this value actually changes.
    /// </summary>
    public bool IsError
    {
        get => (bool)GetValue(IsErrorProperty);
        set => SetValue(IsErrorProperty, value);
    }

    public Style ErrorTextStyle
    {
        get => (Style)GetValue(ErrorTextStyleProperty);
        set => SetValue(ErrorTextStyleProperty, value);
    }

    public string ErrorText
    {
        get => (string)GetValue(ErrorTextProperty);
        set => SetValue(ErrorTextProperty, value);
    }

    public bool IsDisabled
    {
        get => (bool)GetValue(IsDisabledProperty);
        set => SetValue(IsDisabledProperty, value);
    }

    public bool IsRequired
    {
        get => (bool)GetValue(IsRequiredProperty);
        set => SetValue(IsRequiredProperty, value);
    }

    public string LabelText
    {
        get => (string)GetValue(LabelTextProperty);
        set => SetValue(LabelTextProperty, value);
    }

    public Style LabelStyle
    {
        get => (Style)GetValue(LabelStyleProperty);
        set => SetValue(LabelStyleProperty, value);
    }

    public bool IsLabelVisible
    {
        get => (bool)GetValue(IsLabelVisibleProperty);
        set => SetValue(IsLabelVisibleProperty, value);
    }

    public Style LabelTextStyle
    {
        get => (Style)GetValue(LabelTextStyleProperty);
        set => SetValue(LabelTextStyleProperty, value);
    }

    static OptionPicker()
    {
        ItemsSourceProperty = BindableProperty.Create(
            nameof(ItemsSource),
            typeof(IList),
            typeof(OptionPicker));

        TitleProperty = BindableProperty.Create(
            nameof(Title),
            typeof(string),
            typeof(OptionPicker),
            string.Empty
        );

        // The default mode is TwoWay, so a plain binding also writes the user's choice back to the
        // source. The callback ignores the old and new values and passes
        // SelectedItemChangedCommandParameter to the command, not the selected item.
        SelectedItemProperty = BindableProperty.Create(
            nameof(SelectedItem),
            typeof(object),
            typeof(OptionPicker),
            null,
            BindingMode.TwoWay,
            propertyChanged: (bindable, _, _) =>
            {
                var control = (OptionPicker)bindable;
                control.SelectedItemChangedCommand?.Execute(control.SelectedItemChangedCommandParameter);
            }
        );

        ItemDisplayBindingProperty = BindableProperty.Create(
            nameof(ItemDisplayBinding),
            typeof(BindingBase),
            typeof(OptionPicker),
            propertyChanged: (bindable, _, newValue) =>
            ((OptionPicker)bindable).ApplyItemDisplayBinding(newValue as BindingBase)
        );

        SelectedItemChangedCommandProperty = BindableProperty.Create(
                   nameof(SelectedItemChangedCommand),
                   typeof(ICommand),
                   typeof(OptionPicker),
                   null);

        SelectedItemChangedCommandParameterProperty = BindableProperty.Create(
            nameof(SelectedItemChangedCommandParameter),
            typeof(object),
            typeof(OptionPicker),
            null);

        UnfocusedCommandProperty = BindableProperty.Create(
            nameof(UnfocusedCommand),
            typeof(ICommand),
            typeof(OptionPicker));

        UnfocusedCommandParameterProperty = BindableProperty.Create(
            nameof(UnfocusedCommandParameter),
            typeof(object),
            typeof(OptionPicker));

        IsErrorProperty = BindableProperty.Create(
            nameof(IsError),
            typeof(bool),
            typeof(OptionPicker),
            propertyChanged: (bindable, _, newValue) =>
            {
                // With dark mode enabled the border state is left as it is, so IsError changes
                // have no effect on the border.
                if (Settings.Settings.DarkModeEnabled)
                    return;

                var control = (OptionPicker)bindable;

                // The control's own Padding is handed to SetState together with the target state.
                if ((bool)newValue)
                    control.OptionPickerBorder.SetState(control.Padding, ControlState.Errored);
                else
                    control.OptionPickerBorder.SetState(control.Padding, ControlState.Normal);
            }
        );

        ErrorTextStyleProperty = BindableProperty.Create(
            nameof(ErrorTextStyle),
            typeof(Style),
            typeof(OptionPicker)
        );

        // Blank text, or any text set while IsError is false, leaves the hint as it was. A caller
        // who wants the error read out should set IsError before ErrorText.
        ErrorTextProperty = BindableProperty.Create(
            nameof(ErrorText),
            typeof(string),
            typeof(OptionPicker),
            propertyChanged: (bindable, _, newValue) =>
            {
                var control = (OptionPicker)bindable;

                // For example, with IsError true, setting "Required" makes it the picker's
                // semantic hint. With IsError false the same text changes nothing. Setting null
                // clears the hint to an empty string.
                if (newValue is not null)
                {
                    var errorText = newValue.ToString();
                    if (control.IsError && !string.IsNullOrWhiteSpace(errorText))
                    {
                        control.NoUnderlinePicker.SetSemanticHintAndAnnounce(errorText, announce: false);
                    }
                    return;
                }

                control.NoUnderlinePicker.SetSemanticHintAndAnnounce(string.Empty, announce: false);
            }
        );

        IsDisabledProperty = BindableProperty.Create(
            nameof(IsDisabled),
            typeof(bool),
            typeof(OptionPicker),
            propertyChanged: (bindable, _, newValue) =>
            {
                var control = (OptionPicker)bindable;

                // Only the icon and the border's opacity change here: a lock icon with the border
                // at 0.38 opacity, or the arrow icon at full opacity.
                if ((bool)newValue)
                {
                    control.PickerIcon.Source = "lock.png";

                    control.OptionPickerBorder.Opacity = 0.38;
                }
                else
                {
                    control.PickerIcon.Source = "picker_arrow_blue";

                    control.OptionPickerBorder.Opacity = 1;
                }
            }
        );

        // A change rebuilds the description so that the required state is included in what
        // assistive technology reads.
        IsRequiredProperty = BindableProperty.Create(
            nameof(IsRequired),
            typeof(bool),
            typeof(OptionPicker),
            propertyChanged: (bindable, _, _) =>
            {
                var control = (OptionPicker)bindable;
                control.SetSemanticDescription();
            });

        // LabelChanged shows the label and refreshes the description, but only for non-empty text.
        LabelTextProperty = BindableProperty.Create(
            nameof(LabelText),
            typeof(string),
            typeof(OptionPicker),
            propertyChanged: LabelChanged);

        LabelStyleProperty = BindableProperty.Create(
            nameof(LabelStyle),
            typeof(Style),
            typeof(OptionPicker));

        // Defaults to false. In this file it is only ever set to true, by LabelChanged.
        IsLabelVisibleProperty = BindableProperty.Create(
            nameof(IsLabelVisible),
            typeof(bool),
            typeof(OptionPicker));

        LabelTextStyleProperty = BindableProperty.Create(
            nameof(LabelTextStyle),
            typeof(Style),
            typeof(OptionPicker));
    }

    public OptionPicker() : base()
    {
        // InitializeComponent must run first because it creates the named children that the style
        // and description steps below use.
        InitializeComponent();

        // The casts require both keyed entries to be Style instances.
        ErrorTextStyle = (Style)StylesProvider.Get["ErrorLabelStyle"];
        LabelStyle = (Style)StylesProvider.Get["InputLabelStyle"];

        // Run once here so that the picker has a description even before LabelText or IsRequired
        // is ever set. At that point the label is null and IsRequired is false.
        SetSemanticDescription();
    }

    private void ApplyItemDisplayBinding(BindingBase? binding)
    {
        // A null binding is ignored, so the inner picker keeps whatever display binding it already
        // had.
        if (NoUnderlinePicker is not null && binding is not null)
        {
            NoUnderlinePicker.ItemDisplayBinding = binding;
        }
    }

    /// <summary>
    /// Forwards focus loss to UnfocusedCommand with its parameter. Nothing happens when no command
    /// is set.
    /// </summary>
    private void NoUnderlinePicker_OnUnfocused(object sender, FocusEventArgs e)
    {
        UnfocusedCommand?.Execute(UnfocusedCommandParameter);
    }

    private static void IsRequiredPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var control = (OptionPicker)bindable;
        control.SetSemanticDescription();
    }

    private static void LabelChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var control = (OptionPicker)bindable;

        // A null value becomes an empty string, so null and "" both take the early return below.
        var label = newValue?.ToString() ?? string.Empty;

        // Clearing the label does not hide it or refresh the description. For example, changing
        // from "Name" to "" leaves IsLabelVisible true and keeps the old description.
        if (string.IsNullOrEmpty(label))
            return;

        control.IsLabelVisible = true;
        control.SetSemanticDescription();
    }

    /// <summary>
    /// The inner picker's description is built from the current LabelText and IsRequired. The
    /// constructor, IsRequired changes and non-empty LabelText changes all call it, so it always
    /// reflects the latest of those values.
    /// </summary>
    private void SetSemanticDescription() => NoUnderlinePicker.SetDescription(LabelText, IsRequired);
}
