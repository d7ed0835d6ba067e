/*
 * Defines a content view that exposes four bindable properties (a selection flag, the item it
 * represents, the view shown as its content, and the border's shape) so that a parent list and its
 * markup can bind to them. The constructor loads the paired markup.
 */
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Maui.Extensions;
using CommunityToolkit.Maui.Views;
using Microsoft.Maui;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls;
using Components.MAUI.Settings;

namespace Components.MAUI.SelectableList;

public partial class SelectableListItem : ContentView
{
    /// <summary>
    /// Defaults to false and binds two-way, so a selection set on this view writes back to the
    /// bound source.
    /// </summary>
    public static readonly BindableProperty IsSelectedProperty =
        BindableProperty.Create(  
            propertyName: "IsSelected",
            returnType: typeof(bool),
            declaringType: typeof(SelectableListItem),
            defaultValue: false,
            defaultBindingMode: BindingMode.TwoWay);
    
    public bool IsSelected
    {
        get => (bool)GetValue(IsSelectedProperty);
        set => SetValue(IsSelectedProperty, value);
    }
    
    /// <summary>
    /// No default is given, so the value stays null until it is bound or set.
    /// </summary>
    public static readonly BindableProperty ItemProperty =
        BindableProperty.Create(  
            propertyName: "Item",
            returnType: typeof(object),
            declaringType: typeof(SelectableListItem),
            defaultBindingMode: BindingMode.TwoWay);
    
    public object Item
    {
        get => GetValue(ItemProperty);
        set => SetValue(ItemProperty, value);
    }
    
    public static readonly BindableProperty ItemContentProperty =
        BindableProperty.Create(  
            propertyName: "ItemContent",
            returnType: typeof(View),
            declaringType: typeof(SelectableListItem),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay);
    
    public View ItemContent
    {
        // The getter casts the stored value to View; with the null default it returns null.
        get => (View)GetValue(ItemContentProperty);
        set => SetValue(ItemContentProperty, value);
    }

    /// <summary>
    /// The default shape is one rounded rectangle, built when this static field is initialized,
    /// with its corner radius taken from Settings.DefaultBorderRadius.
    /// </summary>
    public static readonly BindableProperty BorderStrokeShapeProperty =
        BindableProperty.Create(
            propertyName: "BorderStrokeShape",
            returnType: typeof(Microsoft.Maui.Controls.Shapes.Shape),
            declaringType: typeof(SelectableListItem),
            defaultValue: new Microsoft.Maui.Controls.Shapes.RoundRectangle() { CornerRadius = (CornerRadius)Settings.Settings.DefaultBorderRadius },
            defaultBindingMode: BindingMode.TwoWay);

    public Microsoft.Maui.Controls.Shapes.Shape BorderStrokeShape
    {
        get => (Microsoft.Maui.Controls.Shapes.Shape)GetValue(BorderStrokeShapeProperty);
        set => SetValue(BorderStrokeShapeProperty, value);
    }

    public SelectableListItem()
    {
        // Loads the markup paired with this class; its elements do not exist until this call runs.
        InitializeComponent();
    }
}
