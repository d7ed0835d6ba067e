/*
 * Abstract base for views that show a placeholder and load their real content later through
 * LoadView, which subclasses implement. Setting UseActivityIndicator puts a loading indicator with
 * localized text in as content, and AccentColor colors content that is a MAUI ActivityIndicator.
 * The constructor subscribes to the localization manager's language-change event so the indicator
 * text follows the language. Dispose removes that subscription and disposes content that is
 * disposable.
 */
using System.ComponentModel;
using Sharpnado.Tabs;
using FontAttributes = Microsoft.Maui.Controls.FontAttributes;

namespace Components.MAUI.DelayedView;

public abstract class ComponentsLazyView : ContentView, ILazyView
{
    /// <summary>
    /// Defaults to DodgerBlue; a change recolors the content only when that content is a MAUI
    /// ActivityIndicator, otherwise the value is just stored.
    /// </summary>
    public static readonly BindableProperty AccentColorProperty = BindableProperty.Create
    (
        nameof(AccentColor),
        typeof(Microsoft.Maui.Graphics.Color),
        typeof(ILazyView),
        Microsoft.Maui.Graphics.Colors.DodgerBlue,
        propertyChanged: AccentColorChanged
    );

    /// <summary>
    /// The change callback replaces the content with a new loading indicator whenever this value
    /// changes; the new value itself is not consulted.
    /// </summary>
    public static readonly BindableProperty UseActivityIndicatorProperty = BindableProperty.Create(nameof(UseActivityIndicator), typeof(bool), typeof(ILazyView), false, propertyChanged: UseActivityIndicatorChanged);
    public static readonly BindableProperty AnimateProperty = BindableProperty.Create(nameof(Animate), typeof(bool), typeof(ILazyView), false);

    private bool _disposed;

    /// <summary>
    /// Paired with the unsubscribe in Dispose(true).
    /// </summary>
    protected ComponentsLazyView() => Localization.LocalizationResourceManager.Instance.CurrentLanguageChanged += OnCurrentLanguageChanged;

    public Microsoft.Maui.Graphics.Color AccentColor
    {
        get => (Microsoft.Maui.Graphics.Color)GetValue(AccentColorProperty);
        set => SetValue(AccentColorProperty, value);
    }

    /// <summary>
    /// The protected setter lets subclasses mark loading as done; DelayedView checks it so the view
    /// loads only once.
    /// </summary>
    public bool IsLazyLoaded { get; protected set; }

    public bool UseActivityIndicator
    {
        get => (bool)GetValue(UseActivityIndicatorProperty);
        set => SetValue(UseActivityIndicatorProperty, value);
    }

    public bool Animate
    {
        get => (bool)GetValue(AnimateProperty);
        set => SetValue(AnimateProperty, value);
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    public abstract void LoadView();

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();
        // The placeholder indicator and empty content are skipped. Only real content gets the
        // binding context set here.
        if (Content is null or ActivityIndicator)
        {
            return;
        }

        Content.BindingContext = BindingContext;
    }

    /// <summary>
    /// Explicit ILazyView implementation that reads and writes the base ContentView content, so
    /// lazy-view callers can swap content in.
    /// </summary>
    View? ILazyView.Content
    {
        get => base.Content;
        set => base.Content = value;
    }

    private static void AccentColorChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is not ILazyView { Content: Microsoft.Maui.Controls.ActivityIndicator activityIndicator })
        {
            return;
        }

        activityIndicator.Color = (Microsoft.Maui.Graphics.Color)newValue;
    }

    private static void UseActivityIndicatorChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is not ILazyView lazyView)
        {
            return;
        }

        // Builds a new indicator each time with the localized "Loading" text;
        // OnCurrentLanguageChanged refreshes that text later.
        lazyView.Content = new ActivityIndicator
        {
            IndicatorText = Localization.LocalizationResourceManager.Instance["Loading"].ToString(),
            IndicatorTextFontSize = 14,
            IndicatorTextFontFamily = "MontserratRegular"
        };
    }

    protected virtual void Dispose(bool disposing)
    {
        if (_disposed)
        {
            return;
        }

        if (disposing)
        {
            // Removes the handler added in the constructor before any content is disposed.
            Localization.LocalizationResourceManager.Instance.CurrentLanguageChanged -= OnCurrentLanguageChanged;

            if (Content is not IDisposable disposable)
            {
                return;
            }

            disposable.Dispose();
        }

        _disposed = true;
    }

    /// <summary>
    /// Only indicator content has text to refresh; real content is left alone.
    /// </summary>
    private void OnCurrentLanguageChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (Content is ActivityIndicator activityIndicator)
        {
            activityIndicator.IndicatorText = Localization.LocalizationResourceManager.Instance["Loading"].ToString();
        }
    }
}
