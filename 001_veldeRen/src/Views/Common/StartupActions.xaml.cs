using Components.MAUI;

namespace veldeRen.Views.Common;

public partial class StartupActions
{
    /// <summary>
    /// Base type VeldeRenPage comes from the XAML root element.
    /// </summary>
    public StartupActions()
    {
        // Without this call, none of the XAML page content is built.
        InitializeComponent();
    }
}
