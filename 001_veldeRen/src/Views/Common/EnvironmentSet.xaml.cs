/*
 * Code-behind for a XAML page derived from VeldeRenPage; its constructor only loads the
 * markup-defined layout.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Classes.Base;
#nullable disable
namespace veldeRen.Views.Common;

[ExcludeFromCodeCoverage]
public partial class EnvironmentSet : VeldeRenPage
{
    public EnvironmentSet()
    {
        InitializeComponent();
    }
}
