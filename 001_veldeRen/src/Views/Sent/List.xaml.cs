/*
 * Code-behind page derived from VeldeRenPage; its constructor only loads the XAML markup.
 */
using veldeRen.Classes.Base;

namespace veldeRen.Views.Sent;

public partial class List : VeldeRenPage
{
    public List()
    {
        InitializeComponent();
    }
}
