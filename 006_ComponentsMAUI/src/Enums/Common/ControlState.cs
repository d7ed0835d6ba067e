/*
 * Visual states of a control: normal, focused or showing an error.
 */
namespace Components.MAUI.Enums.Common;

public enum ControlState
{
    Normal,
    Focused,
    Errored
}
