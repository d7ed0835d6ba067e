/*
 * XAML code-behind component, excluded from coverage, whose constructor just loads its markup.
 */
using veldeRen.Classes.Base;

namespace veldeRen.Components;

[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
public partial class WeightDeclarationInformationComponent : ScrollableToElement
{
    public WeightDeclarationInformationComponent()
    {
        // Builds the elements declared in the paired XAML file; named controls are null before
        // this.
        InitializeComponent();
    }
}
