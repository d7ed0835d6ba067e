/*
 * Page code-behind that only builds its XAML-declared layout on construction and is excluded from
 * coverage measurement.
 */
using veldeRen.Classes.Base;
using veldeRen.ViewModels.Settings;

namespace veldeRen.Views.Settings
{
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
	public partial class SupportSent : VeldeRenPage
    {
        public SupportSent() => InitializeComponent();
    }
}
