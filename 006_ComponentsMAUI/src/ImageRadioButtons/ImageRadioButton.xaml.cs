/*
 * A control pairing an image and a title with an inner RadioButton: a tap toggles the inner
 * button, and its CheckedChanged is raised again with this control as sender, after which the
 * accessibility description is rebuilt. The description contains a localized phrase, so it is also
 * rebuilt whenever the app language changes. The constructor subscribes to the shared localization
 * manager, so Dispose must be called to remove that handler, or the singleton keeps a reference to
 * this control.
 */
using System.ComponentModel;
using Components.MAUI.Accessibility;
using Components.MAUI.Helpers;
using Components.MAUI.Localization;
using Role = Components.MAUI.Accessibility.Role;

namespace Components.MAUI.ImageRadioButtons;

/// <summary>
/// Represents an image radio button in the Components.MAUI framework.
/// </summary>
internal sealed partial class ImageRadioButton : IDisposable
{
    public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create(nameof(ImageSource), typeof(string), typeof(ImageRadioButton));
    public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(ImageRadioButton));
    public static readonly BindableProperty IsSelectedProperty = BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(ImageRadioButton));
    public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(string), typeof(ImageRadioButton));

    #region Visual

    /// <summary>
    /// Gets or Sets the Image Source
    /// </summary>
    public string? ImageSource
    {
        get => (string)GetValue(ImageSourceProperty);
        set => SetValue(ImageSourceProperty, value);
    }

    /// <summary>
    /// Gets or Sets the Title
    /// </summary>
    public string? Title
    {
        get => (string)GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    #endregion

    #region Logic

    /// <summary>
    /// Occurs when a view is checked.
    /// </summary>
    public event EventHandler<CheckedChangedEventArgs>? CheckedChanged;

    /// <summary>
    /// Gets or Sets whether the RadioButton is selected
    /// </summary>
    public bool IsSelected
    {
        get => (bool)GetValue(IsSelectedProperty);
        set => SetValue(IsSelectedProperty, value);
    }

    /// <summary>
    /// Gets or Set the Value
    /// </summary>
    public string? Value
    {
        get => (string)GetValue(ValueProperty);
        set => SetValue(ValueProperty, value);
    }

    /// <summary>
    /// Gets or Sets the <see cref="SelectionMode"/>
    /// </summary>
    public SelectionMode SelectionMode { get; init; }

    /// <inheritdoc />
    public ImageRadioButton()
    {
        InitializeComponent();
        // Paired with the unsubscription in Dispose.
        LocalizationResourceManager.Instance.CurrentLanguageChanged += InstanceOnCurrentLanguageChanged;
    }

    void InstanceOnCurrentLanguageChanged(object? sender, PropertyChangedEventArgs e) => SetControlSemanticDescription();

    void RadioButton_OnCheckedChanged(object? sender, CheckedChangedEventArgs e)
    {
        // Subscribers see this control as sender rather than the inner RadioButton, and they are
        // notified before the description is updated.
        CheckedChanged?.Invoke(this, e);
        SetControlSemanticDescription();
    }

    void SetControlSemanticDescription()
    {
        // When selected, the description is the title, a comma and the localized phrase, for
        // example "Card, " followed by that phrase; otherwise it is the title alone.
        SemanticHelper.SetDescription(ImageRadioButtonAccessibilityButtonElement, IsSelected ? $"{Title}, {LocalizationResourceManager.Instance["Accessibility_ImageRadioButton_Enabled_Description"]}" : Title, Role.Default);
    }

    void TapGestureRecognizer_OnTapped(object? sender, TappedEventArgs e)
    {
        // In Single mode a tap on an already checked button does nothing, so it cannot be
        // unchecked by tapping; in other modes a second tap unchecks it.
        if (SelectionMode == SelectionMode.Single && RadioButton.IsChecked)
        {
            return;
        }

        // Changing IsChecked raises the inner RadioButton's CheckedChanged event.
        RadioButton.IsChecked = !RadioButton.IsChecked;
    }

    public void Dispose() => LocalizationResourceManager.Instance.CurrentLanguageChanged -= InstanceOnCurrentLanguageChanged;
    #endregion
}
