/*
 * Android picker handler that creates its platform view as an ActionSheetPicker instead of the
 * stock MauiPicker and maps eight IPicker properties through its own mapper. Each static map
 * method forwards to the matching Update extension for MauiPicker in Microsoft.Maui.Platform, and
 * reaches the picker through IPickerHandler.PlatformView.
 */
using Microsoft.Maui;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;

namespace Components.MAUI.Handlers;

public class NoUnderlineActionSheetPickerHandler : ViewHandler<IPicker, MauiPicker>, IPickerHandler
{
    /// <summary>
    /// Starts from the generic ViewMapper, so the base view properties still map, then adds only
    /// the picker properties listed here.
    /// </summary>
    public static IPropertyMapper<IPicker, IPickerHandler> Mapper { get; } = new PropertyMapper<IPicker, IPickerHandler>(
        ViewHandler.ViewMapper)
    {
        [nameof(IPicker.CharacterSpacing)] = MapCharacterSpacing,
        [nameof(IPicker.Font)] = MapFont,
        [nameof(IPicker.SelectedIndex)] = MapSelectedIndex,
        [nameof(IPicker.TextColor)] = MapTextColor,
        [nameof(IPicker.Title)] = MapTitle,
        [nameof(IPicker.TitleColor)] = MapTitleColor,
        [nameof(IPicker.HorizontalTextAlignment)] = MapHorizontalTextAlignment,
        [nameof(IPicker.VerticalTextAlignment)] = MapVerticalTextAlignment
    };

    /// <summary>
    /// The explicit implementation lets the static mappers, which are typed against IPickerHandler,
    /// reach the picker created by this handler.
    /// </summary>
    MauiPicker IPickerHandler.PlatformView => PlatformView;

    /// <summary>
    /// Numbers items from one: index 0 and "Red" give "1 - Red".
    /// </summary>
    public static string GetText(string item, int index) => $"{index + 1} - {item}";

    public NoUnderlineActionSheetPickerHandler() : base(Mapper, ViewCommandMapper)
    {
    }

    protected override MauiPicker CreatePlatformView()
    {
        // The as cast yields null when the virtual view is not a NoUnderlineActionSheetPicker, and
        // that null is passed to the constructor.
        var picker = new Platforms.Android.PickerControls.ActionSheetPicker(Context, VirtualView as Controls.NoUnderlineActionSheetPicker);
        Platforms.Android.Extensions.MauiPickerExtensions.ApplyTransparentUnderline(picker);
        Platforms.Android.Extensions.MauiPickerExtensions.ApplyEllipsizeEnd(picker);

        return picker;
    }

    public static void MapTitle(IPickerHandler handler, IPicker picker) =>
        handler.PlatformView.UpdateTitle(picker);

    public static void MapTitleColor(IPickerHandler handler, IPicker picker) =>
        handler.PlatformView.UpdateTitleColor(picker);

    public static void MapSelectedIndex(IPickerHandler handler, IPicker picker) =>
        handler.PlatformView.UpdateSelectedIndex(picker);

    public static void MapCharacterSpacing(IPickerHandler handler, IPicker picker) =>
        handler.PlatformView.UpdateCharacterSpacing(picker);

    public static void MapFont(IPickerHandler handler, IPicker picker)
    {
        // Resolves the font manager from the handler's services, because UpdateFont needs it to
        // apply the picker's Font.
        var fontManager = handler.GetRequiredService<IFontManager>();
        handler?.PlatformView.UpdateFont(picker, fontManager);
    }

    public static void MapHorizontalTextAlignment(IPickerHandler handler, IPicker picker) =>
        handler.PlatformView.UpdateHorizontalTextAlignment(picker);

    public static void MapTextColor(IPickerHandler handler, IPicker picker) =>
        handler.PlatformView.UpdateTextColor(picker);

    public static void MapVerticalTextAlignment(IPickerHandler handler, IPicker picker) =>
        handler.PlatformView?.UpdateVerticalTextAlignment(picker);
}
