/*
 * Provides a reusable popup frame with three bindable properties: the inner content, whether the
 * close icon shows, and the close command. The close icon is visible by default. Unless a page
 * binds its own command, closing resolves the popup navigation service from Prism's container and
 * pops the current popup.
 */
using veldeRen.Navigation.Interfaces;
using Prism.Ioc;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;

namespace veldeRen.Layouts;

[ExcludeFromCodeCoverage]
public partial class PopupDefaultLayout : ContentView
{
    public static readonly BindableProperty PopupContentProperty =
        BindableProperty.Create(nameof(PopupContent), typeof(View), typeof(PopupDefaultLayout));

    public static readonly BindableProperty IsCloseIconVisibleProperty =
        BindableProperty.Create(nameof(IsCloseIconVisible), typeof(bool), typeof(PopupDefaultLayout), true);

    /// <summary>
    /// The default Command is created once, when the static field is set up, and every layout that
    /// does not set CloseCommand shares it. The service is resolved each time the command runs, not
    /// when the command is created.
    /// </summary>
    public static readonly BindableProperty CloseCommandProperty =
        BindableProperty.Create(nameof(CloseCommand), typeof(ICommand), typeof(PopupDefaultLayout), new Command(async () => await ((IETollPopupNavigationService)ContainerLocator.Current.Resolve(typeof(IETollPopupNavigationService))).PopAsync()));

    public bool IsCloseIconVisible
    {
        get => (bool)GetValue(IsCloseIconVisibleProperty);
        set => SetValue(IsCloseIconVisibleProperty, value);
    }

    public View PopupContent
    {
        get => (View)GetValue(PopupContentProperty);
        set => SetValue(PopupContentProperty, value);
    }

    public ICommand CloseCommand
    {
        get => (ICommand)GetValue(CloseCommandProperty);
        set => SetValue(CloseCommandProperty, value);
    }

    public PopupDefaultLayout()
    {
        InitializeComponent();
    }
}
