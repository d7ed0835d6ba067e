/*
 * Effect carrying a pan callback that the Android touch listener invokes.
 */
namespace Components.MAUI.Effects;

internal sealed class ControlTouchEffect : RoutingEffect
{
    public EventHandler<PanUpdatedEventArgs>? OnPanUpdated { get; set; }
}
