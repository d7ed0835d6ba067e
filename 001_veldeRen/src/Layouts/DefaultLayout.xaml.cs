/*
 * A MAUI content view that frames a page with a header, a body and an optional footer, each given
 * through bindable properties. Property-changed callbacks move the supplied views into named
 * elements of the XAML: a custom Header replaces the default header, a Footer toggles its
 * container, and both Body and BodyScrollEnabled go through SetBodyContent, which puts the body in
 * either a scroll view or a grid. GoBackCommand is passed on to the default header only when its
 * runtime type is exactly ApplicationCommand. The constructor loads the XAML and then resolves a
 * network provider from the Prism container.
 */
using Components.MAUI;
using veldeRen.Application.Contracts.Providers;
using veldeRen.Customs;
using veldeRen.Views;
using Prism.Ioc;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;

namespace veldeRen.Layouts;

[ExcludeFromCodeCoverage]
public partial class DefaultLayout : ContentView
{
    #region Bindable Properties

    public static readonly BindableProperty HeaderProperty =
        BindableProperty.Create(
            propertyName: nameof(Header),
            returnType: typeof(View),
            declaringType: typeof(DefaultLayout),
            defaultValue: default(View),
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: HeaderPropertyChanged);

    public static readonly BindableProperty BodyProperty =
        BindableProperty.Create(
            nameof(Body),
            typeof(View),
            typeof(DefaultLayout),
            default(View),
            BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                // The new body is not passed in, because SetBodyContent reads control.Body itself;
                // only the current scroll mode is handed over.
                DefaultLayout control = (DefaultLayout)bindable;

                SetBodyContent(control.BodyScrollEnabled, control);
            });

    public static readonly BindableProperty FooterProperty =
        BindableProperty.Create(
            propertyName: nameof(Footer),
            returnType: typeof(View),
            declaringType: typeof(DefaultLayout),
            defaultValue: default(View),
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: FooterPropertyChanged);

    public static readonly BindableProperty HeaderVisibleProperty =
        BindableProperty.Create(
            nameof(HeaderVisible),
            typeof(bool),
            typeof(DefaultLayout),
            true,
            BindingMode.OneWay);

    public static readonly BindableProperty ContainerMarginProperty =
        BindableProperty.Create(
            nameof(ContainerMargin),
            typeof(Thickness),
            typeof(DefaultLayout),
            new Thickness(16, 0),
            BindingMode.OneWay);

    public static readonly BindableProperty GoBackCommandProperty =
        BindableProperty.Create(
            nameof(GoBackCommand),
            typeof(ICommand),
            typeof(DefaultLayout),
            default(ICommand),
            BindingMode.OneWay,
            propertyChanged: (bindable, _, newValue) =>
            {
                if (newValue is null)
                {
                    return;
                }

                // GetType() is never null, so the pattern always matches; the real filter is the
                // exact type equality, so a subclass of ApplicationCommand or any other ICommand
                // leaves the header's command unchanged.
                if (newValue.GetType() is Type appCommandType && appCommandType == typeof(ApplicationCommand))
                {
                    DefaultLayout control = (DefaultLayout)bindable;
                    control.DefaultHeader.GoBackCommand = (ApplicationCommand)newValue;
                }
            });

    public static readonly BindableProperty NoNetworkInfoVisibleProperty =
        BindableProperty.Create(
            propertyName: nameof(NoNetworkInfoVisible),
            returnType: typeof(bool),
            declaringType: typeof(DefaultLayout),
            defaultValue: default(bool),
            defaultBindingMode: BindingMode.OneWay);

    /// <summary>
    /// Defaults to true, so a body is placed in the scroll view unless this is turned off.
    /// </summary>
    public static readonly BindableProperty BodyScrollEnabledProperty =
        BindableProperty.Create(
            nameof(BodyScrollEnabled),
            typeof(bool),
            typeof(DefaultLayout),
            true,
            BindingMode.OneWay,
            propertyChanged: (bindable, _, newValue) =>
            {
                DefaultLayout control = (DefaultLayout)bindable;

                SetBodyContent(newValue, control);
            });

    #endregion

    public View? Header
    {
        get => (View?)GetValue(HeaderProperty);
        set => SetValue(HeaderProperty, value);
    }

    public View? Body
    {
        get => (View?)GetValue(BodyProperty);
        set => SetValue(BodyProperty, value);
    }

    public View? Footer
    {
        get => (View?)GetValue(FooterProperty);
        set => SetValue(FooterProperty, value);
    }

    public bool HeaderVisible
    {
        get => (bool)GetValue(HeaderVisibleProperty);
        set => SetValue(HeaderVisibleProperty, value);
    }

    public Thickness ContainerMargin
    {
        get => (Thickness)GetValue(ContainerMarginProperty);
        set => SetValue(ContainerMarginProperty, value);
    }

    public ICommand GoBackCommand
    {
        get => (ICommand)GetValue(GoBackCommandProperty);
        set => SetValue(GoBackCommandProperty, value);
    }

    public bool NoNetworkInfoVisible
    {
        get => (bool)GetValue(NoNetworkInfoVisibleProperty);
        set => SetValue(NoNetworkInfoVisibleProperty, value);
    }

    public bool BodyScrollEnabled
    {
        get => (bool)GetValue(BodyScrollEnabledProperty);
        set => SetValue(BodyScrollEnabledProperty, value);
    }

    readonly INetworkProvider _networkProvider;
    /// <summary>
    /// The init accessor raises PropertyChanged so that XAML bindings on this property pick up the
    /// resolved provider after construction.
    /// </summary>
    public INetworkProvider NetworkProvider
    {
        get => _networkProvider;
        private init
        {
            _networkProvider = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Exposes the named scroll view so callers can scroll it; while scrolling is disabled it is
    /// hidden and has no content.
    /// </summary>
    public ScrollView BodyScrollView => BodyScroll;

    public DefaultLayout()
	{
		InitializeComponent();

        // Runs after InitializeComponent and needs the Prism container to be set up before any
        // layout is created.
        NetworkProvider = ContainerLocator.Current.Resolve<INetworkProvider>();
	}

    private static void FooterPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        DefaultLayout control = (DefaultLayout)bindable;
        // A null footer hides the container; any view shows it.
        control.FooterContainer.IsVisible = newValue is not null;
    }

    /// <summary>
    /// Every change, including a change to null, hides DefaultHeader and shows AlternativeHeader;
    /// nothing in this callback shows DefaultHeader again.
    /// </summary>
    private static void HeaderPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        DefaultLayout control = (DefaultLayout)bindable;

        control.DefaultHeader.IsVisible = false;

        control.AlternativeHeader.Content = newValue as View;
        control.AlternativeHeader.IsVisible = true;
    }

    /// <summary>
    /// newValue is untyped, so only a boxed false selects the grid; true, null or a non-bool value
    /// selects the scroll view. For example, setting BodyScrollEnabled to false empties and hides
    /// BodyScroll, then shows BodyGrid with Body inside BodyGridContent.
    /// </summary>
    private static void SetBodyContent(object newValue, DefaultLayout control)
    {
        if (newValue is bool scrollValue && !scrollValue)
        {
            control.BodyScroll.IsVisible = false;
            // The old host is emptied before the body is assigned to the other one, so the same
            // view is never the content of both hosts at once; the else branch keeps the same
            // order.
            control.BodyScroll.Content = null;

            control.BodyGrid.IsVisible = true;
            control.BodyGridContent.Content = control.Body;
        }
        else
        {
            control.BodyGrid.IsVisible = false;
            control.BodyGridContent.Content = null;

            control.BodyScroll.IsVisible = true;
            control.BodyScroll.Content = control.Body;
        }
    }
}
