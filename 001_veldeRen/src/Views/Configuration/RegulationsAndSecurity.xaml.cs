/*
 * Page code-behind whose constructor only loads the components declared in its XAML.
 */
using veldeRen.Classes.Base;
using veldeRen.ViewModels.Configuration;

namespace veldeRen.Views.Configuration;

public partial class RegulationsAndSecurity : VeldeRenPage
{
	public RegulationsAndSecurity()
	{
		InitializeComponent();
	}
}
