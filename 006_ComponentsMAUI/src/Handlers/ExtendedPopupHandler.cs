/*
 * Makes the Community Toolkit popup handler create an ExtendedMauiPopup from the current MAUI
 * context.
 */
using CommunityToolkit.Maui.Core.Handlers;
using CommunityToolkit.Maui.Core.Views;
using Components.MAUI.Controls;

namespace Components.MAUI.Handlers;

public class ExtendedPopupHandler : PopupHandler
{
    protected override MauiPopup CreatePlatformElement() => new ExtendedMauiPopup(MauiContext?.Context, MauiContext);
}
