/*
 * Declares a Label subclass that adds no members of its own.
 */
using Microsoft.Maui.Controls;

namespace Components.MAUI.Controls;
public class AutoSizeLabel : Label
{
}
