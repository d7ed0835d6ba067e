/*
 * Code-behind for a page whose constructor only builds the layout declared in its XAML.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Classes.Base;


namespace veldeRen.Views.Sent;

[ExcludeFromCodeCoverage]
public partial class SelectableSentList : VeldeRenPage
{
    public SelectableSentList()
    {
        InitializeComponent();
    }
}
