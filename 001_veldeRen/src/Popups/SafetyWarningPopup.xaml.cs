/*
 * Builds a popup derived from VeldeRenPopup, loading its XAML-defined layout in the constructor.
 */
using veldeRen.Classes.Base;

namespace veldeRen.Popups
{
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public partial class SafetyWarningPopup : VeldeRenPopup
    {
        public SafetyWarningPopup()
        {
            InitializeComponent();
        }
    }
}
