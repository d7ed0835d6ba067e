using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;

namespace veldeRen.Components;

/// <summary>
/// App header.
/// </summary>
[ExcludeFromCodeCoverage]
public partial class AppHeader : ContentView
{
    /// <summary>
    /// Go to messages command property.
    /// </summary>
    public static readonly BindableProperty GoToMessagesCommandProperty = BindableProperty.Create(
        propertyName: nameof(GoToMessagesCommand),
        returnType: typeof(ICommand),
        declaringType: typeof(AppHeader),
        defaultValue: default(ICommand),
        defaultBindingMode: BindingMode.OneWay);

    /// <summary>
    /// Go to settings command property.
    /// </summary>
    public static readonly BindableProperty GoToSettingsCommandProperty = BindableProperty.Create(
        propertyName: nameof(GoToSettingsCommand),
        returnType: typeof(ICommand),
        declaringType: typeof(AppHeader),
        defaultValue: default(ICommand),
        defaultBindingMode: BindingMode.OneWay);

    /// <summary>
    /// Show settings button.
    /// </summary>
    public static readonly BindableProperty ShowSettingsButtonProperty = BindableProperty.Create(
        propertyName: nameof(ShowSettingsButton),
        returnType: typeof(bool),
        declaringType: typeof(AppHeader),
        defaultValue: false,
        defaultBindingMode: BindingMode.OneWay);

    /// <summary>
    /// Constructor.
    /// </summary>
    public AppHeader()
    {
        // Loads the XAML tree, whose buttons bind to this view's own properties through
        // x:Reference AppHeaderContent rather than the BindingContext, so the hosting page's view
        // model stays the context for everything else.
        InitializeComponent();
    }

    /// <summary>
    /// Gets the go to messages command.
    /// </summary>
    public ICommand GoToMessagesCommand
    {
        // Null when the host binds nothing, leaving the notifications button with no command.
        get => (ICommand)GetValue(GoToMessagesCommandProperty);
        set => SetValue(GoToMessagesCommandProperty, value);
    }

    /// <summary>
    /// Gets the go to settings command.
    /// </summary>
    public ICommand GoToSettingsCommand
    {
        get => (ICommand)GetValue(GoToSettingsCommandProperty);
        // OneWay by default: the header never writes a command back to the host's source.
        set => SetValue(GoToSettingsCommandProperty, value);
    }

    /// <summary>
    /// Gets whether the settings button is shown.
    /// </summary>
    public bool ShowSettingsButton
    {
        // Defaults to false, so the settings button stays hidden unless the host opts in.
        get => (bool)GetValue(ShowSettingsButtonProperty);
        set => SetValue(ShowSettingsButtonProperty, value);
    }
}
