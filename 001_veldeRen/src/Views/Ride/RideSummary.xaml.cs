/*
 * Page code-behind deriving from VeldeRenPanelPage; its constructor only loads the XAML-declared
 * layout.
 */
using System.Diagnostics.CodeAnalysis;
using CommunityToolkit.Maui.Views;
using veldeRen.Classes.Base;
using veldeRen.ViewModels.Ride;
using Microsoft.Maui.Controls.Xaml;

namespace veldeRen.Views.Ride;

[ExcludeFromCodeCoverage]
public partial class RideSummary : VeldeRenPanelPage
{
	public RideSummary()
	{
		// Creates the XAML-declared controls, so they are null until this call runs.
		InitializeComponent();
    }
}
