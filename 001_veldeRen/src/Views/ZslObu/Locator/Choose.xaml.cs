/*
 * Code-behind for a XAML page that only builds its markup-defined content when constructed.
 */
using veldeRen.ViewModels.ZslObu.Locator;

namespace veldeRen.Views.ZslObu.Locator;

using System.Diagnostics.CodeAnalysis;
using Classes.Base;

[ExcludeFromCodeCoverage]
public partial class Choose : VeldeRenPage
{
    public Choose()
    {
        // Without this call the controls declared in the XAML are never created.
        InitializeComponent();
    }
}
