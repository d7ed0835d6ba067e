/*
 * Page code-behind whose constructor builds its XAML-declared content and adds no further logic.
 */
using veldeRen.Classes.Base;
using veldeRen.Components.Base;
using veldeRen.Domain.Models.Backend.Status;
using veldeRen.ViewModels.Vehicle;

namespace veldeRen.Views.Vehicle;


public partial class Choose : VeldeRenPage
{
	public Choose()
	{
		// Named XAML elements stay unset until this generated call runs.
		InitializeComponent();
	}
}
