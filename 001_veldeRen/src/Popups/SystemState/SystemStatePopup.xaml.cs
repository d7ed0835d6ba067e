/*
 * Code-behind for a XAML popup, excluded from code coverage, that only builds its markup.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Popups.SystemState;

[ExcludeFromCodeCoverage]
public partial class SystemStatePopup
{
    public SystemStatePopup()
    {
        // Creates the controls declared in the paired XAML; without it the popup shows nothing.
        InitializeComponent();
    }
}
