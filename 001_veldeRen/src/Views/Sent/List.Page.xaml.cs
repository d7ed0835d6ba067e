/*
 * Code-behind page whose constructor loads its XAML, then sets the switcher's landscape template.
 */
namespace veldeRen.Views.Sent;

using System.Diagnostics.CodeAnalysis;
using veldeRen.Classes.Base;
using veldeRen.ViewModels.Sent;

[ExcludeFromCodeCoverage]
public partial class List : VeldeRenPage
{
	public List()
	{
		this.InitializeComponent();
		// Runs after InitializeComponent so the switcher already exists; the template calls the
		// factory per instantiation.
		EmptyListSwitcher.LandscapeTemplate = new DataTemplate(CreateEmptySentListView);
	}
}
