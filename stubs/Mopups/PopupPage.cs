// Stand-in for Mopups.Pages.PopupPage: a page shown over the current window by IPopupNavigation.
using System.Windows.Input;

namespace Mopups.Pages;

public class PopupPage : ContentPage
{
    public static readonly BindableProperty DisableAndroidAccessibilityHandlingProperty =
        BindableProperty.Create(nameof(DisableAndroidAccessibilityHandling), typeof(bool), typeof(PopupPage), false);

    public static readonly BindableProperty BackgroundClickedCommandProperty =
        BindableProperty.Create(nameof(BackgroundClickedCommand), typeof(ICommand), typeof(PopupPage));

    /// <summary>On Android, keeps TalkBack from reading the page below the popup.</summary>
    public bool DisableAndroidAccessibilityHandling
    {
        get => (bool)GetValue(DisableAndroidAccessibilityHandlingProperty);
        set => SetValue(DisableAndroidAccessibilityHandlingProperty, value);
    }

    /// <summary>Run when the area around the popup is tapped.</summary>
    public ICommand BackgroundClickedCommand
    {
        get => (ICommand)GetValue(BackgroundClickedCommandProperty);
        set => SetValue(BackgroundClickedCommandProperty, value);
    }

    /// <summary>A tap on the area around the popup.</summary>
    public void SendBackgroundClick()
    {
        if (BackgroundClickedCommand is { } command && command.CanExecute(null))
        {
            command.Execute(null);
        }
    }

    /// <summary>Called once the popup is shown (after its appearing animation).</summary>
    protected virtual void OnAppearingAnimationEnd()
    {
    }

    internal void SendAppearingAnimationEnd() => OnAppearingAnimationEnd();
}
