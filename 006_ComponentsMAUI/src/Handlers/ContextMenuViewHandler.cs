/*
 * Backs the context menu view with a ContextMenuScrollView. RequestScrollTo for that view goes
 * through its own ScrollToNew, with the requested offsets converted to pixels and ScrollFinished
 * reported back to the MAUI view through a callback.
 */
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;
using ContextMenuScrollView = Components.MAUI.Platforms.Android.Controls.ContextMenuScrollView;
using Microsoft.Maui.Devices;
using Microsoft.Maui;

namespace Components.MAUI.Handlers;

public class ContextMenuViewHandler : ScrollViewHandler
{
    /// <summary>
    /// CommandMapper here is the shared one declared on ScrollViewHandler, so other scroll view
    /// handlers see this remap too. That is why the platform view type is checked first.
    /// </summary>
    static ContextMenuViewHandler() => CommandMapper.ModifyMapping(nameof(IScrollView.RequestScrollTo),
                                                                   RemapRequestScrollTo);

    private static void RemapRequestScrollTo(IScrollViewHandler handler,
                                             IScrollView scrollView,
                                             object args,
                                             Action<IElementHandler, IElement, object> action)
    {
        // Other scroll views get the default action. Any other failed guard returns without
        // scrolling, so ScrollFinished is never raised for that request.
        if (handler.PlatformView is not ContextMenuScrollView nativeView)
        {
            action?.Invoke(handler, scrollView, args);
            return;
        }

        if (args is not ScrollToRequest request)
        {
            return;
        }

        if (handler.PlatformView.Context is not { } context)
        {
            return;
        }

        // Offsets arrive in device-independent units. At density 2, an offset of 15 becomes 30
        // pixels, truncated to an int.
        var horizontalOffset = (int)context.ToPixels(request.HorizontalOffset);
        var verticalOffset = (int)context.ToPixels(request.VerticalOffset);

        nativeView.ScrollToNew(horizontalOffset, verticalOffset, request.Instant, () => handler.VirtualView.ScrollFinished());
    }

    /// <summary>
    /// VirtualView is passed as BaseContextMenuView, or as null when it is some other type.
    /// </summary>
    protected override MauiScrollView CreatePlatformView() =>
        new ContextMenuScrollView(MauiContext.Context, VirtualView as Components.MAUI.SideContextMenu.BaseContextMenuView);
}
