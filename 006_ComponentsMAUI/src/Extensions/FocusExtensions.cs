/*
 * Finds the next input control after a given one on a page, in the order the page's visual tree
 * lists its descendants. Only enabled, visible entries, editors, search bars, pickers, date
 * pickers and time pickers count.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace Components.MAUI.Extensions;

/// <summary>
/// Class represents focus extensions.
/// </summary>
public static class FocusExtensions
{
    public static VisualElement? GetNextFocusableElement(Page page, VisualElement current)
    {
        var focusableElements = page
            .GetVisualTreeDescendants()
            .OfType<VisualElement>()
            .Where(v => v.IsEnabled && v.IsVisible && CanReceiveFocus(v))
            .ToList();
        
        // IndexOf gives -1 when current was filtered out (disabled, hidden or not an input type),
        // so no next element is returned.
        var currentIndex = focusableElements.IndexOf(current);
        
        // With list [A, B, C], current B has index 1 and 2 < 3, so C is returned; for current C, 3
        // < 3 fails and null is returned.
        if (currentIndex >= 0 && currentIndex + 1 < focusableElements.Count)
        {
            return focusableElements[currentIndex + 1];
        }

        return null;
    }

    private static bool CanReceiveFocus(VisualElement element)
    {
        return element is Entry or Editor or SearchBar or Picker or DatePicker or TimePicker;
    }
}
