/*
 * Code-behind whose constructor only builds the XAML-defined layout through InitializeComponent
 * and adds no behaviour of its own.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Classes.Base;

namespace veldeRen.Popups.AvailableRideTypes;

[ExcludeFromCodeCoverage]
public partial class AvailableRideTypesPopup : VeldeRenPopup
{
	public AvailableRideTypesPopup()
	{
		InitializeComponent();
	}
}
