/*
 * Code-behind of a XAML card. It only declares the bindable texts and the command, and the
 * companion markup presents them; no other logic runs here.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;

namespace veldeRen.Components;

/// <summary>
/// Card telling the user no account or vehicle is associated yet, with one button to do it.
/// </summary>
[ExcludeFromCodeCoverage]
public partial class AssociateIdComponent : ContentView
{
    /// <summary>
    /// None of the four properties has a default or a change callback, so null values reach the
    /// markup unchanged.
    /// </summary>
    public static readonly BindableProperty TitleProperty =
        BindableProperty.Create(nameof(Title), typeof(string), typeof(AssociateIdComponent));

    public static readonly BindableProperty DescriptionProperty =
        BindableProperty.Create(nameof(Description), typeof(string), typeof(AssociateIdComponent));

    public static readonly BindableProperty ButtonTextProperty =
        BindableProperty.Create(nameof(ButtonText), typeof(string), typeof(AssociateIdComponent));

    public static readonly BindableProperty ButtonCommandProperty =
        BindableProperty.Create(nameof(ButtonCommand), typeof(ICommand), typeof(AssociateIdComponent));

    /// <summary>
    /// Loads the companion XAML and creates its named elements. It must run before any of those
    /// elements is used.
    /// </summary>
    public AssociateIdComponent()
    {
        InitializeComponent();
    }

    public string Title
    {
        get => (string)GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    public string Description
    {
        get => (string)GetValue(DescriptionProperty);
        set => SetValue(DescriptionProperty, value);
    }

    public string ButtonText
    {
        get => (string)GetValue(ButtonTextProperty);
        set => SetValue(ButtonTextProperty, value);
    }

    public ICommand ButtonCommand
    {
        get => (ICommand)GetValue(ButtonCommandProperty);
        set => SetValue(ButtonCommandProperty, value);
    }
}
