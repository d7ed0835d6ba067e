/*
 * Button handler that adds nothing to the stock ButtonHandler behaviour.
 */
using Microsoft.Maui.Handlers;

namespace Components.MAUI.Handlers;

public class SecondaryButtonHandler : ButtonHandler
{
}
