/*
 * Code-behind for a XAML page based on VeldeRenPanelPage; it only loads its markup.
 */
using veldeRen.Classes.Base;

namespace veldeRen.Views.Sent;

public partial class Details : VeldeRenPanelPage
{
    public Details()
    {
        // Builds the controls declared in the page's XAML.
        InitializeComponent();
    }
}
