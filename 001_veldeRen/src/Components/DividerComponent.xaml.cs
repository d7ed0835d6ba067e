using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Components
{
    [ExcludeFromCodeCoverage]
    public partial class DividerComponent : BoxView
    {
        public DividerComponent()
        {
            // Applies the properties set in the paired XAML file; without this call the divider
            // keeps plain BoxView defaults.
            InitializeComponent();
        }
    }
}
