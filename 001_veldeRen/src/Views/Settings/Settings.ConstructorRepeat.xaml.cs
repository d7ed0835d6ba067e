using System.Diagnostics.CodeAnalysis;
using veldeRen.Classes.Base;
using Prism.Navigation;

namespace veldeRen.Views.Settings;

[ExcludeFromCodeCoverage]
public partial class Settings : VeldeRenPage
{
    /// <summary>
    /// Derives from VeldeRenPage rather than ContentPage directly.
    /// </summary>
    public Settings()
    {
        // Must run first so XAML-declared elements exist before use.
        InitializeComponent();
    }
}
