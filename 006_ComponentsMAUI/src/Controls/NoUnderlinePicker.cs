using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace Components.MAUI.Controls;

/// <summary>
/// Picker subclass kept as a separate type.
/// </summary>
public class NoUnderlinePicker : Picker
{
    public NoUnderlinePicker() : base()
    {

    }
}
