/*
 * Builds the view by loading its markup-defined layout, and is excluded from code coverage.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Views.Security.PinReset;

[ExcludeFromCodeCoverage]
public partial class ProvidePassword
{
	public ProvidePassword()
	{
		InitializeComponent();
	}
}
