/*
 * Displays a status message as a label with an icon, using bindable properties that push their
 * values into child elements defined in the XAML. The text and colour callbacks copy new values
 * straight into the Message element. The status value chooses the icon's image source through
 * UpdateSvgIcon, which also runs when the control is built and again whenever the binding context
 * changes.
 */
namespace Components.MAUI;

using Components.MAUI.Enums.StatusMessage;

using System.Diagnostics.CodeAnalysis;

/// <summary>
/// Interaction logic for StatusMessage.xaml
/// </summary>
public partial class StatusMessage {
    /// <summary>
    /// Each change copies the new value into Message.Text, and a null value is shown as an empty
    /// string.
    /// </summary>
    public static readonly
        BindableProperty LabelTextProperty = BindableProperty.Create(
            nameof(LabelText),
            typeof(string),
            typeof(StatusMessage),
            null, BindingMode.OneWay,
            propertyChanged: LabelTextPropertyChanged
        );

    /// <summary>
    /// The default size is 14, and no change callback is registered, so nothing in this class
    /// copies the value into a child element.
    /// </summary>
    public static readonly
        BindableProperty LabelTextSizeProperty = BindableProperty.Create(
            nameof(LabelTextSize),
            typeof(double),
            typeof(StatusMessage),
            14d
        );

    /// <summary>
    /// Every change runs UpdateSvgIcon again, so the icon always matches the current status.
    /// </summary>
    public static readonly
        BindableProperty MessageStatusProperty = BindableProperty.Create(
            nameof(MessageStatus),
            typeof(StatusMessageType),
            typeof(StatusMessage),
            null, BindingMode.OneWay,
            propertyChanged: (bindable, _, _) => ((StatusMessage)bindable).UpdateSvgIcon()
        );

    public static readonly
        BindableProperty LabelColorProperty = BindableProperty.Create(
            nameof(LabelColor),
            typeof(Color),
            typeof(StatusMessage),
            null, BindingMode.OneWay,
            propertyChanged: LabelColorPropertyChanged
        );

    public string LabelText {
        get => (string)GetValue(LabelTextProperty);
        set => SetValue(LabelTextProperty, value);
    }

    public double LabelTextSize {
        get => (double)GetValue(LabelTextSizeProperty);
        set => SetValue(LabelTextSizeProperty, value);
    }

    public StatusMessageType MessageStatus {
        get => (StatusMessageType)GetValue(MessageStatusProperty);
        set => SetValue(MessageStatusProperty, value);
    }

    public Color LabelColor {
        get => (Color)GetValue(LabelColorProperty);
        set => SetValue(LabelColorProperty, value);
    }

    public static void LabelTextPropertyChanged(
        [NotNull] BindableObject bindable,
        object oldValue,
        object newValue
    ) {
        var message = (StatusMessage)bindable;
        message.Message.Text = newValue?.ToString() ?? string.Empty;
    }

    /// <summary>
    /// The new value is cast to Color and given to Message as its text colour.
    /// </summary>
    public static void LabelColorPropertyChanged(
        [NotNull] BindableObject bindable,
        object oldValue,
        object newValue
    ) {
        var message = (StatusMessage)bindable;
        message.Message.TextColor = (Color)newValue;
    }

    public StatusMessage() {
        // This must run first because it creates the Message and SvgIcon elements that
        // UpdateSvgIcon and the change callbacks write to.
        this.InitializeComponent();
        this.UpdateSvgIcon();

        // The icon is also chosen again whenever the binding context changes.
        this.BindingContextChanged += (_, _) => this.UpdateSvgIcon();
    }

    /// <summary>
    /// Maps the status to an image name; any value not listed falls back to "status_message_info".
    /// </summary>
    private void UpdateSvgIcon() {
        this.SvgIcon.Source = this.MessageStatus switch {
            StatusMessageType.Success => "status_message_success",
            StatusMessageType.Error => "status_message_error",
            StatusMessageType.InfoGray => "status_message_info_gray",
            _ => "status_message_info"
        };
    }
}
