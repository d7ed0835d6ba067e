/*
 * Code-behind for a regulations page that only loads its markup-defined layout and holds no logic
 * of its own.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Classes.Base;
using veldeRen.ViewModels.Common;

namespace veldeRen.Views.Common;

/// <summary>
/// Regulations Page
/// </summary>
[ExcludeFromCodeCoverage]
public partial class NewRegulations : VeldeRenPage
{
    public NewRegulations()
    {
        // Builds the controls declared in the page's markup; named elements stay unset until this
        // runs.
        InitializeComponent();
    }
}
