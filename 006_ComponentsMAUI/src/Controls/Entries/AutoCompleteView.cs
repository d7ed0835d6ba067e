/*
 * Extends Entry with its own bindable Text, a SelectedText and an ItemsSource list, and raises its
 * own TextChanged event whenever that Text value changes. Text and SelectedText bind two-way by
 * default, while the CLR setter of ItemsSource is init-only.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using Microsoft.Maui.Controls;

namespace Components.MAUI.Controls.Entries;

public class AutoCompleteView : Entry
{
    /// <summary>
    /// Hides Entry's TextChanged; it is raised only from OnTextPropertyChanged, so it reports
    /// changes to this class's TextProperty alone.
    /// </summary>
    public event EventHandler<TextChangedEventArgs> TextChanged;

    /// <summary>
    /// A BindableProperty object separate from the one Entry declares, even though both use the
    /// name Text.
    /// </summary>
    public static readonly BindableProperty TextProperty =
       BindableProperty.Create(nameof(Text), typeof(string), typeof(AutoCompleteView), defaultValue: string.Empty, propertyChanged: OnTextPropertyChanged, defaultBindingMode: BindingMode.TwoWay);

    public static readonly BindableProperty SelectedTextProperty =
    BindableProperty.Create(nameof(SelectedText), typeof(string), typeof(AutoCompleteView), defaultValue: string.Empty, defaultBindingMode: BindingMode.TwoWay);

    /// <summary>
    /// The default List is created once and is shared as the default value by every instance that
    /// never sets ItemsSource.
    /// </summary>
    public static readonly BindableProperty ItemsSourceProperty =
    BindableProperty.Create(nameof(ItemsSource), typeof(IList<string>), typeof(AutoCompleteView), defaultValue: new List<string>());

    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    public string SelectedText
    {
        get => (string)GetValue(SelectedTextProperty);
        set => SetValue(SelectedTextProperty, value);
    }

    public IList<string> ItemsSource
    {
        get => (IList<string>)GetValue(ItemsSourceProperty);
        init => SetValue(ItemsSourceProperty, value);
    }

    private static void OnTextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is not AutoCompleteView view)
            return;

        // Setting Text from "ab" to "abc" raises TextChanged with old "ab" and new "abc"; values
        // are cast to string.
        view.TextChanged?.Invoke(view, new TextChangedEventArgs((string)oldValue, (string)newValue));
    }
}
