using Components.MAUI.Accessibility;

namespace Components.MAUI.Controls.Containers;

/// <summary>Content view that tells accessibility services which role it plays (button, image...).</summary>
public class AccessibleContentView : ContentView
{
    public AccessibleContentView(Role role) => Role = role;

    public Role Role { get; }
}
