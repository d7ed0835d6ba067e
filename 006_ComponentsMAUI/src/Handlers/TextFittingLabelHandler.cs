/*
 * Shows as many ItemsSource strings on a TextFittingLabel as fit, joined with ", ", and reports
 * how many were taken through OnItemsSourceChanged. The fit is recomputed after every arrange and
 * whenever ItemsSource is mapped. The text is measured with the text view's paint against the
 * width of its parent Android view.
 */
using Android.Graphics;
using Android.Views;
using AndroidX.AppCompat.Widget;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;
using View = Android.Views.View;

namespace Components.MAUI.Handlers;

public class TextFittingLabelHandler : LabelHandler
{
    private static readonly PropertyMapper<Controls.TextFittingLabel, TextFittingLabelHandler> CustomMapper =
        new(Mapper);

    public TextFittingLabelHandler() : base(CustomMapper)
    {
        // Adds the ItemsSource entry to the static mapper that all instances share.
        CustomMapper.Add("ItemsSource", MapItemsSource);
    }

    public override void PlatformArrange(Microsoft.Maui.Graphics.Rect frame)
    {
        base.PlatformArrange(frame);
        SetItemsSource(VirtualView as Controls.TextFittingLabel);
    }

    private static void MapItemsSource(TextFittingLabelHandler handler, Microsoft.Maui.Controls.Label view) =>
        handler.SetItemsSource(view);

    private void SetItemsSource(Microsoft.Maui.Controls.Label? view)
    {
        var source = (VirtualView as Controls.TextFittingLabel)?.ItemsSource;
        if (source is null)
        {
            return;
        }

        var (takenItems, result) = SetFittingItems(source, (AppCompatTextView)PlatformView);

        view.Text = result;
        (VirtualView as Controls.TextFittingLabel)?.OnItemsSourceChanged?.Invoke(takenItems);
    }

    private (int takenItems, string? result) SetFittingItems(System.Collections.IEnumerable? collection,
        AppCompatTextView textView)
    {
        // The cast to string throws if any item is not a string.
        var list = collection?.Cast<string>()?.ToList();
        var parameter = (textView.Parent as View)?.Width;

        // Before layout the parent width is 0, so default (0, null) is returned and the caller
        // sets the label text to null.
        if (parameter is null or <= 0 || list is null || list.Count == 0)
        {
            return default;
        }

        var textPaint = textView.Paint;
        float width = parameter.Value;
        var i = 0;
        var result = string.Empty;

        while (list is not null && i < list.Count)
        {
            var text = i == 0
                ? list[i]
                : $"{result}, {list[i]}";
            var textWidth = textPaint?.MeasureText(text);

            // Example with width 100: "A, B" measures 60 and fits, while "A, B, C" measures 120
            // and stops the loop, giving (2, "A, B"); if the first item alone is too wide, the
            // result is (0, "").
            if (textWidth > width)
            {
                break;
            }

            result = text;
            i++;
        }

        return (i, result);
    }
}
