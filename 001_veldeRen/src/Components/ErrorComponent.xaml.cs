/*
 * Code-behind of a XAML error view. It declares the bindable texts, commands and visibility flags
 * that the markup shows, and it chooses the image itself. Icon and DarkThemeIcon both call
 * UpdateImage when they change, so the named ErrorImage is rebuilt from the current pair whichever
 * of the two is set last. If neither is ever set, UpdateImage never runs and the image keeps what
 * the markup gave it.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;

namespace veldeRen.Components;

/// <summary>
/// Full-screen error: an image (its dark variant in the dark theme), a title, a description, an
/// action button and optionally a button to the application's support.
/// </summary>
[ExcludeFromCodeCoverage]
public partial class ErrorComponent : ContentView
{
    /// <summary>
    /// Starts true, so the back button shows unless a page turns it off.
    /// </summary>
    public static readonly BindableProperty IsBackButtonVisibleProperty =
        BindableProperty.Create(nameof(IsBackButtonVisible), typeof(bool), typeof(ErrorComponent), true);

    public static readonly BindableProperty ButtonCommandProperty =
        BindableProperty.Create(nameof(ButtonCommand), typeof(ICommand), typeof(ErrorComponent));

    public static readonly BindableProperty ErrorTitleProperty =
        BindableProperty.Create(nameof(ErrorTitle), typeof(string), typeof(ErrorComponent));

    public static readonly BindableProperty ErrorDescriptionProperty =
        BindableProperty.Create(nameof(ErrorDescription), typeof(string), typeof(ErrorComponent));

    public static readonly BindableProperty ButtonTextProperty =
        BindableProperty.Create(nameof(ButtonText), typeof(string), typeof(ErrorComponent));

    /// <summary>
    /// Starts true, so the action button shows by default.
    /// </summary>
    public static readonly BindableProperty IsButtonVisibleProperty =
        BindableProperty.Create(nameof(IsButtonVisible), typeof(bool), typeof(ErrorComponent), true);

    public static readonly BindableProperty VeldeRenSupportButtonCommandProperty =
        BindableProperty.Create(nameof(VeldeRenSupportButtonCommand), typeof(ICommand), typeof(ErrorComponent));

    /// <summary>
    /// Starts false, so the support button appears only when a page asks for it.
    /// </summary>
    public static readonly BindableProperty VeldeRenSupportButtonVisibleProperty =
        BindableProperty.Create(nameof(VeldeRenSupportButtonVisible), typeof(bool), typeof(ErrorComponent), false);

    /// <summary>
    /// Both image properties share this callback, so the order in which XAML sets them doesn't
    /// matter: the second call sees both values.
    /// </summary>
    public static readonly BindableProperty IconProperty =
        BindableProperty.Create(nameof(Icon), typeof(string), typeof(ErrorComponent),
            propertyChanged: (bindable, _, _) => ((ErrorComponent)bindable).UpdateImage());

    public static readonly BindableProperty DarkThemeIconProperty =
        BindableProperty.Create(nameof(DarkThemeIcon), typeof(string), typeof(ErrorComponent),
            propertyChanged: (bindable, _, _) => ((ErrorComponent)bindable).UpdateImage());

    public ErrorComponent()
    {
        // Must run first, because it creates ErrorImage, which UpdateImage uses on the first
        // change of Icon or DarkThemeIcon.
        InitializeComponent();
    }

    public bool IsBackButtonVisible
    {
        get => (bool)GetValue(IsBackButtonVisibleProperty);
        set => SetValue(IsBackButtonVisibleProperty, value);
    }

    public ICommand ButtonCommand
    {
        get => (ICommand)GetValue(ButtonCommandProperty);
        set => SetValue(ButtonCommandProperty, value);
    }

    public string ErrorTitle
    {
        get => (string)GetValue(ErrorTitleProperty);
        set => SetValue(ErrorTitleProperty, value);
    }

    public string ErrorDescription
    {
        get => (string)GetValue(ErrorDescriptionProperty);
        set => SetValue(ErrorDescriptionProperty, value);
    }

    public string ButtonText
    {
        get => (string)GetValue(ButtonTextProperty);
        set => SetValue(ButtonTextProperty, value);
    }

    public bool IsButtonVisible
    {
        get => (bool)GetValue(IsButtonVisibleProperty);
        set => SetValue(IsButtonVisibleProperty, value);
    }

    public ICommand VeldeRenSupportButtonCommand
    {
        get => (ICommand)GetValue(VeldeRenSupportButtonCommandProperty);
        set => SetValue(VeldeRenSupportButtonCommandProperty, value);
    }

    public bool VeldeRenSupportButtonVisible
    {
        get => (bool)GetValue(VeldeRenSupportButtonVisibleProperty);
        set => SetValue(VeldeRenSupportButtonVisibleProperty, value);
    }

    public string Icon
    {
        get => (string)GetValue(IconProperty);
        set => SetValue(IconProperty, value);
    }

    public string DarkThemeIcon
    {
        get => (string)GetValue(DarkThemeIconProperty);
        set => SetValue(DarkThemeIconProperty, value);
    }

    /// <summary>
    /// Without a dark variant the light image serves both themes; without any image none is shown.
    /// </summary>
    private void UpdateImage()
    {
        // An empty or null Icon hides the image even when DarkThemeIcon is set.
        ErrorImage.IsVisible = !string.IsNullOrEmpty(Icon);
        // SetAppTheme keeps both sources and switches between them when the theme changes, without
        // calling this method again. For example, Icon "a" with no dark icon shows "a" in both
        // themes. With DarkThemeIcon "b" added, the dark theme shows "b".
        ErrorImage.SetAppTheme<ImageSource>(Image.SourceProperty, Icon, string.IsNullOrEmpty(DarkThemeIcon) ? Icon : DarkThemeIcon);
    }
}
