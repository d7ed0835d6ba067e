/*
 * Copies the given items into a new ObservableCollection. A control bound to it then sees adds and
 * removes made to that collection, but not to the source sequence.
 */
using System.Collections.ObjectModel;
using Components.MAUI.Model.ImageRadioButtons;

namespace Components.MAUI.ImageRadioButtons;

/// <summary>Makes the ItemsSource that <see cref="ImageRadioButtons"/> takes.</summary>
public static class ImageRadioButtonsItemsBuilder
{
    public static ObservableCollection<ImageRadioButtonItem> BuildList(IEnumerable<ImageRadioButtonItem> items) => new(items);
}
