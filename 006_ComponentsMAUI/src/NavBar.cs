/*
 * Page top bar laid out as a three-column grid: back button, body, close button. Bindable
 * properties pass visibility, body content and body alignment straight to those inner views
 * through their change callbacks. The two buttons act through Clicked handlers wired in the
 * constructor.
 */
using System.Windows.Input;

namespace Components.MAUI;

/// <summary>
/// Top bar of a page: a back button (runs <see cref="GoBackCommand"/>, or goes back a page when none is set),
/// an optional close button (runs <see cref="CloseCommand"/>) and a <see cref="Body"/> placed by <see cref="BodyAlign"/>.
/// </summary>
public class NavBar : ContentView
{
    public static readonly BindableProperty GoBackCommandProperty = BindableProperty.Create(nameof(GoBackCommand), typeof(ICommand), typeof(NavBar));

    public static readonly BindableProperty CloseCommandProperty = BindableProperty.Create(nameof(CloseCommand), typeof(ICommand), typeof(NavBar));

    /// <summary>
    /// Default true matches the back button's initial state. The change callback does not run for
    /// the default value, so the two must agree.
    /// </summary>
    public static readonly BindableProperty IsBackButtonVisibleProperty = BindableProperty.Create(nameof(IsBackButtonVisible), typeof(bool), typeof(NavBar), true,
        propertyChanged: (b, _, n) => ((NavBar)b)._backButton.IsVisible = (bool)n);

    /// <summary>
    /// Default false matches the IsVisible = false set on _closeButton in its initializer.
    /// </summary>
    public static readonly BindableProperty IsCloseButtonVisibleProperty = BindableProperty.Create(nameof(IsCloseButtonVisible), typeof(bool), typeof(NavBar), false,
        propertyChanged: (b, _, n) => ((NavBar)b)._closeButton.IsVisible = (bool)n);

    public static readonly BindableProperty BodyProperty = BindableProperty.Create(nameof(Body), typeof(View), typeof(NavBar),
        propertyChanged: (b, _, n) => ((NavBar)b)._body.Content = n as View);

    /// <summary>
    /// Sets only the body's horizontal placement inside the middle column. The default Fill makes
    /// the body take the whole column width.
    /// </summary>
    public static readonly BindableProperty BodyAlignProperty = BindableProperty.Create(nameof(BodyAlign), typeof(LayoutOptions), typeof(NavBar), LayoutOptions.Fill,
        propertyChanged: (b, _, n) => ((NavBar)b)._body.HorizontalOptions = (LayoutOptions)n);

    private readonly ImageButton _backButton = new() { Source = "back_icon", AutomationId = "NavBarBack", BackgroundColor = Colors.Transparent, WidthRequest = 40, HeightRequest = 40 };
    private readonly ImageButton _closeButton = new() { Source = "close_icon", AutomationId = "NavBarClose", BackgroundColor = Colors.Transparent, WidthRequest = 40, HeightRequest = 40, IsVisible = false };
    private readonly ContentView _body = new() { VerticalOptions = LayoutOptions.Center };

    public NavBar()
    {
        _backButton.Clicked += OnBackClicked;
        // When no CloseCommand is set, a tap on the close button does nothing.
        _closeButton.Clicked += (_, _) => CloseCommand?.Execute(null);

        // Auto columns size to the 40-wide buttons, and the Star column gives the body all the
        // remaining width.
        var grid = new Grid { ColumnDefinitions = new ColumnDefinitionCollection(new(GridLength.Auto), new(GridLength.Star), new(GridLength.Auto)) };
        grid.Add(_backButton, 0);
        grid.Add(_body, 1);
        grid.Add(_closeButton, 2);
        Content = grid;
    }

    public ICommand? GoBackCommand
    {
        get => (ICommand?)GetValue(GoBackCommandProperty);
        set => SetValue(GoBackCommandProperty, value);
    }

    public ICommand? CloseCommand
    {
        get => (ICommand?)GetValue(CloseCommandProperty);
        set => SetValue(CloseCommandProperty, value);
    }

    public bool IsBackButtonVisible
    {
        get => (bool)GetValue(IsBackButtonVisibleProperty);
        set => SetValue(IsBackButtonVisibleProperty, value);
    }

    public bool IsCloseButtonVisible
    {
        get => (bool)GetValue(IsCloseButtonVisibleProperty);
        set => SetValue(IsCloseButtonVisibleProperty, value);
    }

    public View? Body
    {
        get => (View?)GetValue(BodyProperty);
        set => SetValue(BodyProperty, value);
    }

    public LayoutOptions BodyAlign
    {
        get => (LayoutOptions)GetValue(BodyAlignProperty);
        set => SetValue(BodyAlignProperty, value);
    }

    /// <summary>
    /// async void because it is an event handler. Any exception from PopAsync is not returned to a
    /// caller.
    /// </summary>
    private async void OnBackClicked(object? sender, EventArgs e)
    {
        // A bound GoBackCommand takes the place of the default navigation entirely; the return
        // keeps the page from also being popped.
        if (GoBackCommand is not null)
        {
            GoBackCommand.Execute(null);
            return;
        }
        // A count of 1 means only the root page is on the stack. The tap then does nothing, rather
        // than popping the last page.
        if (Navigation.NavigationStack.Count > 1)
        {
            await Navigation.PopAsync();
        }
    }
}
