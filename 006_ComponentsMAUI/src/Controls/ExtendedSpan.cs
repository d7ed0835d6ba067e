/*
 * Adds a visibility switch to Span. The wanted text is kept in HideableText and copied into Text
 * only while IsVisible is true; hiding sets Text to empty.
 */
using System;
using Microsoft.Maui.Controls;

namespace Components.MAUI.Controls;

public class ExtendedSpan : Span
{
    public bool IsVisible
    {
        get => (bool)GetValue(IsVisibleProperty);
        set => SetValue(IsVisibleProperty, value);
    }

    public string HideableText
    {
        get => (string)GetValue(HideableTextProperty);
        set => SetValue(HideableTextProperty, value);
    }

    /// <summary>
    /// Defaults to true, so HideableText is shown until IsVisible is set to false.
    /// </summary>
    public static readonly BindableProperty IsVisibleProperty =
           BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(ExtendedSpan), true, propertyChanged: IsVisibleChanged);

    public static readonly BindableProperty HideableTextProperty =
       BindableProperty.Create(nameof(HideableText), typeof(string), typeof(ExtendedSpan), default(string), propertyChanged: HideableTextChanged);

    private static void IsVisibleChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        var span = (ExtendedSpan)bindable;
        // Hiding clears only Text and keeps HideableText, so the same text reappears on the next
        // show.
        span.Text = (bool)newvalue ? span.HideableText : string.Empty;
    }

    private static void HideableTextChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        var span = (ExtendedSpan)bindable;
        // While hidden, a new HideableText is only stored, and it is shown once IsVisible turns
        // true.
        if (span.IsVisible)
            span.Text = span.HideableText;
    }
}
