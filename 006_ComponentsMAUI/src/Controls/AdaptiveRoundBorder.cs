/*
 * Builds a Border that starts as a small rounded rectangle with no stroke, margin or padding.
 * After each size allocation it sets its width to its height and its corner radius to half the
 * height, which gives a circle or pill shape.
 */
using System.Threading.Tasks;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;

namespace Components.MAUI.Controls;
public class AdaptiveRoundBorder : Border
{
    public AdaptiveRoundBorder()
    {
        Margin = new Thickness(0);
        Padding = new Thickness(0);
        MinimumHeightRequest = 16;
        MinimumWidthRequest = 16;
        StrokeThickness = 0;
        StrokeShape = new RoundRectangle()
        {
            CornerRadius = new CornerRadius(8)
        };
    }

    protected override async void OnSizeAllocated(double width, double height)
    {
        base.OnSizeAllocated(width, height);
        // Yielding defers the rest to a later turn of the UI loop, so the width is not changed
        // inside the current allocation; a height of 40 gives width 40 and radius 20.
        await Task.Yield();
        WidthRequest = Height;
        StrokeShape = new RoundRectangle()
        {
            CornerRadius = new CornerRadius(Height / 2)
        };

    }
}
