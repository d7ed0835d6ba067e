/*
 * Declares an Entry subclass that adds no members of its own.
 */
using Microsoft.Maui.Controls;

namespace Components.MAUI.Controls.Entries;

public class NoUnderlineEntryNumeric : Entry
{
}
