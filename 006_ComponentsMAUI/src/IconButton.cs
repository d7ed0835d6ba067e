/*
 * Image button with an optional badge over its icon. The constructor stacks the icon and a round
 * badge in one grid cell. Each bindable property passes its new value straight to the inner image,
 * label or border through its propertyChanged callback. Those callbacks run only when a value
 * changes, so the fields are built with the same defaults the properties declare: a 24 by 24 icon,
 * a hidden badge and an error-colour badge background.
 */
using Components.MAUI.Accessibility;
using Components.MAUI.Constants;
using Components.MAUI.Controls;

namespace Components.MAUI;

/// <summary>Image-only button (runs Command on tap) with an optional badge text in its corner.</summary>
public class IconButton : ButtonElement
{
    public static readonly BindableProperty IconSourceProperty = BindableProperty.Create(nameof(IconSource), typeof(ImageSource), typeof(IconButton),
        propertyChanged: (b, _, n) => ((IconButton)b)._icon.Source = n as ImageSource);

    public static readonly BindableProperty ImageWidthRequestProperty = BindableProperty.Create(nameof(ImageWidthRequest), typeof(double), typeof(IconButton), 24d,
        propertyChanged: (b, _, n) => ((IconButton)b)._icon.WidthRequest = (double)n);

    public static readonly BindableProperty ImageHeightRequestProperty = BindableProperty.Create(nameof(ImageHeightRequest), typeof(double), typeof(IconButton), 24d,
        propertyChanged: (b, _, n) => ((IconButton)b)._icon.HeightRequest = (double)n);

    /// <summary>
    /// The badge shows only for non-empty text. Setting "3" shows it with that text; setting null
    /// or "" hides it, and the label keeps that null or empty value.
    /// </summary>
    public static readonly BindableProperty BadgeTextProperty = BindableProperty.Create(nameof(BadgeText), typeof(string), typeof(IconButton),
        propertyChanged: (b, _, n) =>
        {
            var button = (IconButton)b;
            button._badgeLabel.Text = n as string;
            button._badge.IsVisible = !string.IsNullOrEmpty(n as string);
        });

    /// <summary>
    /// The default matches the colour _badge is built with, since the callback does not run for the
    /// default value.
    /// </summary>
    public static readonly BindableProperty BadgeViewBackgroundColorProperty = BindableProperty.Create(nameof(BadgeViewBackgroundColor), typeof(Color), typeof(IconButton), ColorsConstants.ErrorColor,
        propertyChanged: (b, _, n) => ((IconButton)b)._badge.BackgroundColor = n as Color);

    /// <summary>
    /// 24 by 24 matches the defaults of ImageWidthRequest and ImageHeightRequest, so the icon has
    /// that size before either property is set.
    /// </summary>
    private readonly Image _icon = new() { WidthRequest = 24, HeightRequest = 24, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
    private readonly Label _badgeLabel = new() { FontSize = 10, TextColor = ColorsConstants.WhiteColor, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };
    /// <summary>
    /// Hidden at first because BadgeText starts null. End/Start places it at the top end corner of
    /// the cell it shares with the icon.
    /// </summary>
    private readonly AdaptiveRoundBorder _badge = new() { IsVisible = false, HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.Start, BackgroundColor = ColorsConstants.ErrorColor };

    public IconButton()
    {
        BackgroundColor = Colors.Transparent;
        _badge.Content = _badgeLabel;
        // Both children sit in the single default cell. The badge is added after the icon, so it
        // draws over the icon's corner.
        Content = new Grid { Children = { _icon, _badge } };
    }

    public ImageSource? IconSource
    {
        get => (ImageSource?)GetValue(IconSourceProperty);
        set => SetValue(IconSourceProperty, value);
    }

    public double ImageWidthRequest
    {
        get => (double)GetValue(ImageWidthRequestProperty);
        set => SetValue(ImageWidthRequestProperty, value);
    }

    public double ImageHeightRequest
    {
        get => (double)GetValue(ImageHeightRequestProperty);
        set => SetValue(ImageHeightRequestProperty, value);
    }

    public string? BadgeText
    {
        get => (string?)GetValue(BadgeTextProperty);
        set => SetValue(BadgeTextProperty, value);
    }

    public Color BadgeViewBackgroundColor
    {
        get => (Color)GetValue(BadgeViewBackgroundColorProperty);
        set => SetValue(BadgeViewBackgroundColorProperty, value);
    }
}
