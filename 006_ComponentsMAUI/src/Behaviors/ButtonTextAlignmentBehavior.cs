/*
 * Android behavior that applies a MAUI TextAlignment to the MaterialButton behind a Button. The
 * value is applied once on attach and again whenever the property changes, both times through
 * SetTextAlignment.
 */
using Google.Android.Material.Button;
using Components.MAUI.Extensions;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Platform;
using TextAlignment = Microsoft.Maui.TextAlignment;

namespace Components.MAUI.Behaviors;

public class ButtonTextAlignmentBehavior : PlatformBehavior<Button, MaterialButton>
{
    public static readonly BindableProperty TextAlignmentProperty = BindableProperty.CreateAttached("TextAlignment", typeof(TextAlignment), typeof(ButtonTextAlignmentBehavior), TextAlignment.Center, BindingMode.OneWay, null, OnTextAlignmentChanged);

    public TextAlignment TextAlignment
    {
        get => (TextAlignment)GetValue(TextAlignmentProperty);
        set => SetValue(TextAlignmentProperty, value);
    }

    public Button? Button { get; set; }

    private static void OnTextAlignmentChanged(BindableObject bindable, object oldValue, object newValue)
    {
        // Reacts only when the property is set on the behavior itself.
        if (bindable is not ButtonTextAlignmentBehavior buttonTextAlignmentBehavior || newValue is not TextAlignment alignment)
            return;

        buttonTextAlignmentBehavior.SetTextAlignment(alignment);
    }

    protected override void OnAttachedTo(Button bindable, MaterialButton platformView)
    {
        // Stored before the base call so SetTextAlignment can reach the platform view. A value set
        // before attaching is applied by the call below.
        Button = bindable;
        base.OnAttachedTo(bindable, platformView);

        SetTextAlignment(TextAlignment);
    }

    private void SetTextAlignment(TextAlignment textAlignment)
    {
        // Returns without effect until the button has a handler whose platform view is a
        // MaterialButton.
        if (Button?.Handler?.PlatformView is not MaterialButton materialButton)
            return;
        
        materialButton.TextAlignment = textAlignment.ToPlatform();
    }
}
