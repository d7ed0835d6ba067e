/*
 * Builds the loading popup, loading its XAML-declared content when constructed.
 */
using veldeRen.Extensions.Orientation;
using veldeRen.Layouts;

namespace veldeRen.Popups.Loading;

[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
public partial class LoadingPopup
{
	public LoadingPopup()
	{
		InitializeComponent();
	}
}
