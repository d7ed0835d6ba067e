/*
 * Makes AutoSizeLabel text shrink to fit its bounds. After the regular font mapping sets a size,
 * Android uniform auto-size is turned on with that size as the upper limit.
 */
using Android.Widget;
using AndroidX.Core.Widget;
using Components.MAUI.Controls;
using Microsoft.Maui.Handlers;

namespace Components.MAUI.Handlers;

public class AutoSizeLabelHandler : LabelHandler
{
    /// <summary>
    /// Chained to LabelHandler.Mapper, so every standard label mapping still applies.
    /// </summary>
    private static readonly IPropertyMapper<AutoSizeLabel, AutoSizeLabelHandler> CustomMapper =
        new PropertyMapper<AutoSizeLabel, AutoSizeLabelHandler>(Mapper);

    /// <summary>
    /// Appended to the Font key, so it runs after the base font mapping, when TextSize already
    /// holds the new size.
    /// </summary>
    static AutoSizeLabelHandler() =>
        CustomMapper.AppendToMapping<AutoSizeLabel, AutoSizeLabelHandler>("Font", EnableAutoSize);

    public AutoSizeLabelHandler() : base(CustomMapper)
    {
    }

    private static void EnableAutoSize(ILabelHandler labelHandler, ILabel label)
    {
        // TextSize is in pixels, and the auto-size configuration below reads it as pixels too
        // (unit 0). For example, 42.6 px rounds to 43.
        var textSize = Convert.ToInt32(labelHandler.PlatformView.TextSize);

        // The auto-size range runs from 1 up to the current size in 1-pixel steps, so text can
        // only shrink, never grow past what the font mapping set. With a 43 px font, text may drop
        // anywhere from 43 down to 1 px.
        TextViewCompat.SetAutoSizeTextTypeUniformWithConfiguration(labelHandler.PlatformView,
                                                                   1,
                                                                   textSize,
                                                                   1,
                                                                   (int)Android.Util.ComplexUnitType.Px);
    }
}
