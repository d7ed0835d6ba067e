// Stand-in for Map.Pins (Microsoft.Maui.Controls.Maps): the map's pins. Add(pin, animate) also
// takes an animate flag and completes once the pin is on the map.
using System.Collections.ObjectModel;

namespace Microsoft.Maui.Controls.Maps;

public class PinCollection : ObservableCollection<Pin>
{
    public Task Add(Pin pin, bool animate)
    {
        Add(pin);
        return Task.CompletedTask;
    }
}
