/*
 * Shows an image decoded from a base64 string when one is set, and a fallback text label
 * otherwise. Bindable properties drive the XAML children. The constructor binds the caption and
 * label properties onto the named children. Change callbacks for the base64 string, the no-image
 * text and the semantic description switch which part is visible and rebuild the accessibility
 * description. SetVisibility attaches the tap recognizer only while the image part is shown, so
 * TappedCommand can fire only from a shown image.
 */
#region

using System.Windows.Input;
using Components.MAUI.Accessibility;
using Components.MAUI.Constants;
using Components.MAUI.Extensions;
using Components.MAUI.Helpers;
using Components.MAUI.Localization;

#endregion

namespace Components.MAUI;

public partial class NullableImage
{
    /// <summary>
    /// No default is given, so the caption starts hidden until LabelTextChanged or a caller turns
    /// it on.
    /// </summary>
    public static readonly BindableProperty IsLabelVisibleProperty = BindableProperty.Create(nameof(IsLabelVisible),
        typeof(bool),
        typeof(NullableImage));

    public static readonly BindableProperty IsRequiredProperty = BindableProperty.Create(nameof(IsRequired),
        typeof(bool),
        typeof(NullableImage),
        false);

    public static readonly BindableProperty LabelTextProperty = BindableProperty.Create(nameof(LabelText),
        typeof(string),
        typeof(NullableImage),
        propertyChanged: LabelTextChanged);

    /// <summary>
    /// The default is read from the localization manager once, when the type's static fields are
    /// initialized, and is not re-read afterwards.
    /// </summary>
    public static readonly BindableProperty NoImageTextProperty = BindableProperty.Create(nameof(NoImageText),
        typeof(string),
        typeof(NullableImage),
        LocalizationResourceManager.Instance["Accessibility_NullableImage_DefaultNoImageText"],
        propertyChanged: NoImageTextChanged);

    public static readonly BindableProperty LabelTextStyleProperty = BindableProperty.Create(
        nameof(LabelTextStyle),
        typeof(Style),
        typeof(NullableImage));

    public static readonly BindableProperty ImageLabelFontFamilyProperty = BindableProperty.Create(
        nameof(ImageLabelFontFamily),
        typeof(string),
        typeof(NullableImage),
        "MontserratRegular");

    public static readonly BindableProperty ImageLabelTextColorProperty = BindableProperty.Create(
        nameof(ImageLabelTextColor),
        typeof(Color),
        typeof(InputLabel),
        ColorsConstants.PrimaryTextColor,
        propertyChanged: null);

    public static readonly BindableProperty ImageBase64StringProperty = BindableProperty.Create(
        nameof(ImageBase64String),
        typeof(string),
        typeof(NullableImage),
        propertyChanged: Base64StringChanged);

    public static readonly BindableProperty SemanticDescriptionProperty = BindableProperty.Create(
        nameof(SemanticDescription),
        typeof(string),
        typeof(NullableImage),
        propertyChanged: SemanticDescriptionPropertyChanged);

    public static readonly BindableProperty TappedCommandProperty = BindableProperty.Create(
        nameof(TappedCommand), typeof(ICommand),
        typeof(NullableImage));

    /// <summary>
    /// One instance is kept for the control's lifetime so that SetVisibility can attach and detach
    /// the same object.
    /// </summary>
    private readonly TapGestureRecognizer _tappedGestureRecognizer;

    public NullableImage()
    {
        InitializeComponent();

        // Each binding uses this control as its source, so setting the outer property flows into
        // the child control.
        NullableImageLabel.SetBinding(IsVisibleProperty, new Binding(nameof(IsLabelVisible), source: this));
        NullableImageLabel.SetBinding(InputLabel.IsRequiredProperty, new Binding(nameof(IsRequired), source: this));
        NullableImageLabel.SetBinding(InputLabel.LabelTextProperty,
            new Binding(nameof(LabelText), source: this));
        ImageLabel.SetBinding(Label.FontFamilyProperty,
            new Binding(nameof(ImageLabelFontFamily), source: this));
        ImageLabel.SetBinding(Label.TextColorProperty,
            new Binding(nameof(ImageLabelTextColor), source: this));

        // The wrapper reads TappedCommand at tap time, so a command bound after construction is
        // still used. A null command, or one whose CanExecute returns false, makes the tap do
        // nothing.
        _tappedGestureRecognizer = new TapGestureRecognizer
        {
            Command = new Command(() =>
            {
                if (TappedCommand?.CanExecute(null) == true)
                {
                    TappedCommand.Execute(null);
                }
            })
        };
    }

    public bool IsLabelVisible
    {
        get => (bool)GetValue(IsLabelVisibleProperty);
        set => SetValue(IsLabelVisibleProperty, value);
    }

    public bool IsRequired
    {
        get => (bool)GetValue(IsRequiredProperty);
        set => SetValue(IsRequiredProperty, value);
    }

    public string LabelText
    {
        get => (string)GetValue(LabelTextProperty);
        set => SetValue(LabelTextProperty, value);
    }

    public string NoImageText
    {
        get => (string)GetValue(NoImageTextProperty);
        set => SetValue(NoImageTextProperty, value);
    }

    public Style LabelTextStyle
    {
        get => (Style)GetValue(LabelTextStyleProperty);
        set => SetValue(LabelTextStyleProperty, value);
    }

    public string ImageLabelFontFamily
    {
        get => (string)GetValue(ImageLabelFontFamilyProperty);
        set => SetValue(ImageLabelFontFamilyProperty, value);
    }

    public Color ImageLabelTextColor
    {
        get => (Color)GetValue(ImageLabelTextColorProperty);
        set => SetValue(ImageLabelTextColorProperty, value);
    }

    public string ImageBase64String
    {
        get => (string)GetValue(ImageBase64StringProperty);
        set => SetValue(ImageBase64StringProperty, value);
    }

    public string SemanticDescription
    {
        get => (string)GetValue(SemanticDescriptionProperty);
        set => SetValue(SemanticDescriptionProperty, value);
    }

    public ICommand TappedCommand
    {
        get => (ICommand)GetValue(TappedCommandProperty);
        set => SetValue(TappedCommandProperty, value);
    }

    private static void LabelTextChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var control = (NullableImage)bindable;

        // A null value becomes an empty string. Any non-empty caption shows the label, but
        // clearing the text never sets IsLabelVisible back to false.
        var newString = (newValue ?? string.Empty).ToString()!;
        if (!string.IsNullOrEmpty(newString))
        {
            control.IsLabelVisible = true;
        }
    }

    private static void NoImageTextChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var control = (NullableImage)bindable;
        // The no-image text only forms part of the description while no image string is set, so
        // the description is rebuilt only in that case.
        if (string.IsNullOrWhiteSpace(control.ImageBase64String))
        {
            SetSemanticDescription(control.SemanticDescription, control);
        }
    }

    private static void Base64StringChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var control = (NullableImage)bindable;
        // The pattern rejects null, empty and non-string values. The image source is replaced only
        // when IsBase64 also accepts the text. The stream factory decodes into a fresh
        // MemoryStream each time it is invoked.
        if (newValue is string { Length: > 0 } base64String && base64String.IsBase64())
        {
            control.Base64Image.Source =
                ImageSource.FromStream(() => new MemoryStream(Convert.FromBase64String(base64String)));
        }

        // Visibility is worked out from the stored property, which already holds the new value
        // when this callback runs.
        control.SetVisibility();
        // The suffix depends on whether an image string is present, so the description is
        // refreshed here. This is skipped while no description has been set.
        if (!string.IsNullOrWhiteSpace(control.SemanticDescription))
        {
            SetSemanticDescription(control.SemanticDescription, control);
        }
    }

    private static void SemanticDescriptionPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var control = (NullableImage)bindable;
        // The new value is passed through uncast-checked. A null description with suffix "X"
        // produces " X", a leading space followed by the suffix.
        SetSemanticDescription((string)newValue, control);
    }

    private void SetVisibility()
    {
        // A whitespace-only string counts as no image, the same test used when choosing the
        // description suffix.
        if (!string.IsNullOrWhiteSpace(ImageBase64String))
        {
            ImageContentView.IsVisible = true;
            ImageLabel.IsVisible = false;
            // The recognizer is added only when it is not already attached, so repeated
            // non-blank values keep a single instance.
            if (!ImageContentView.GestureRecognizers.Contains(_tappedGestureRecognizer))
            {
                ImageContentView.GestureRecognizers.Add(_tappedGestureRecognizer);
            }
        }
        else
        {
            ImageLabel.IsVisible = true;
            ImageContentView.IsVisible = false;
            // Remove simply returns false when the recognizer is not attached, so calling it on
            // every blank value is harmless.
            ImageContentView.GestureRecognizers.Remove(_tappedGestureRecognizer);
        }
    }

    private static void SetSemanticDescription(string description, NullableImage control)
    {
        // With an image string, the localized description suffix is used. Without one, the current
        // NoImageText is used, which is why NoImageTextChanged must rebuild the description.
        var postFix = !string.IsNullOrWhiteSpace(control.ImageBase64String)
            ? LocalizationResourceManager.Instance["Accessibility_NullableImage_DescriptionSuffix"]
            : control.NoImageText;

        // Only Android with an image string present gets Role.Button, which matches the case where
        // the tap recognizer is attached. Every other combination, including iOS with an image,
        // uses Role.Default.
        if (DeviceInfo.Platform == DevicePlatform.Android && !string.IsNullOrWhiteSpace(control.ImageBase64String))
        {
            control.SetDescription($"{description} {postFix}", Role.Button);
        }
        else
        {
            control.SetDescription($"{description} {postFix}", Role.Default);
        }
    }
}
