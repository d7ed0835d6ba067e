using System.Diagnostics.CodeAnalysis;
using veldeRen.Classes.Base;

namespace veldeRen.Views.Settings;

/// <summary>
/// This page is used to display information about the application, reached from the Profile/Settings page.
/// This page shows:
/// 1. Application Version and the device identifier
/// 2. Application Description
/// 3. Application Owner
/// </summary>
[ExcludeFromCodeCoverage]
public partial class About : VeldeRenPage
{
    public About()
    {
        // Loads About.xaml, whose compiled bindings expect an AboutVM as the binding context.
        InitializeComponent();
    }
}
