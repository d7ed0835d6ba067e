/*
 * Page code-behind whose constructor only builds the controls declared in its XAML markup.
 */
using veldeRen.Classes.Base;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Views.ZslObu.Monitoring;

[ExcludeFromCodeCoverage]
public partial class Configuration : VeldeRenPage
{
    public Configuration()
    {
        InitializeComponent();
    }
}
