/*
 * Code-behind whose constructor only loads the component's XAML-declared layout; the class is
 * excluded from code coverage.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Components;

[ExcludeFromCodeCoverage]
public partial class VehicleLandscapeComponent
{
	public VehicleLandscapeComponent()
	{
		InitializeComponent();
	}
}
