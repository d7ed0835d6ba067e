/*
 * Mirrors the carousel's position into a two-way bindable PositionFix. Whenever PositionFix
 * changes, the carousel scrolls to that item, so a binding can both read and set the shown item.
 */
using Microsoft.Maui.Controls;

namespace Components.MAUI.Controls;
public class FixedCarouselView : CarouselView
{
    public FixedCarouselView()
    {
        PositionChanged += OnPositionChanged;
    }

    private void OnPositionChanged(object sender, PositionChangedEventArgs e)
    {
        // Negative positions are skipped, so PositionFix keeps the last valid index.
        if (e.CurrentPosition >= 0)
        {
            PositionFix = e.CurrentPosition;
        }
    }

    public int PositionFix
    {
        get => (int)GetValue(PositionFixProperty);
        set => SetValue(PositionFixProperty, value);
    }

    public static readonly BindableProperty PositionFixProperty =
    BindableProperty.Create(nameof(PositionFix), typeof(int), typeof(FixedCarouselView), null, BindingMode.TwoWay, propertyChanged: PositionFixChanged);


    private static void PositionFixChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is FixedCarouselView fixedCarouselView && newValue is int index)
        {
            // Scrolls with animation, and -1 means no group. After a swipe, PositionFix already
            // equals the current position, so the scroll targets the item already shown.
            fixedCarouselView.ScrollTo(index, -1, ScrollToPosition.MakeVisible, true);
        }
    }
}
